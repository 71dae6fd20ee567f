#!/usr/bin/env bash
# Builds and runs the tests (Release) against the local PostgreSQL and the stand-ins in stubs/.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/db-start.sh
bash scripts/printer-start.sh
bash scripts/rabbitmq-start.sh
(cd stubs/electron-host && npm ci --no-audit --no-fund --silent)
dotnet test DralazaPos.sln -c Release
