#!/usr/bin/env bash
# Starts the local PostgreSQL 15 cluster and creates the role and database the program names.
set -euo pipefail
if ! pg_lsclusters -h | grep -q '^15 main'; then pg_createcluster 15 main >/dev/null; fi
pg_ctlcluster 15 main start 2>/dev/null || true
for i in $(seq 1 30); do pg_isready -q -h localhost && break; sleep 1; done
su postgres -c "psql -qtA -c \"select 1 from pg_roles where rolname='posuser'\"" | grep -q 1 \
  || su postgres -c "psql -q -c \"create role posuser login createdb password '<db-password>'\""
# The backup route reads the data directory (show data_directory).
su postgres -c "psql -q -c 'grant pg_read_all_settings to posuser'"
su postgres -c "psql -qtA -c \"select 1 from pg_database where datname='dralaza_pos'\"" | grep -q 1 \
  || su postgres -c "psql -q -c 'create database dralaza_pos owner posuser'"
