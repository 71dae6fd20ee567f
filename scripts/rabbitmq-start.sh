#!/usr/bin/env bash
# Starts the local RabbitMQ broker (guest/guest on 127.0.0.1:5672) for the broker listener.
set -euo pipefail
rabbitmqctl status >/dev/null 2>&1 || rabbitmq-server -detached
rabbitmqctl await_startup >/dev/null 2>&1 || { sleep 5; rabbitmqctl await_startup >/dev/null; }
