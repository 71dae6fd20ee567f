#!/usr/bin/env bash
# Starts the program as it ships (Release) on the local PostgreSQL, run by the Electron host
# stand-in, with the licence-server, mail (it lands in stubs/electron-host/mail) and web-service
# stand-ins (payment providers and fiscal services on http://127.0.0.1:5092) beside it. Ports: ELECTRON_WEB_PORT (8101) for the
# API, ELECTRON_SOCKET_PORT (8100) for the bridge.
set -euo pipefail
cd "$(dirname "$0")/.."
command -v pg_ctlcluster >/dev/null && command -v cupsd >/dev/null || { apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q postgresql-15 libgdiplus cups printer-driver-cups-pdf; }
bash scripts/db-start.sh
bash scripts/printer-start.sh
(cd stubs/electron-host && npm install --no-audit --no-fund --silent)
dotnet build 001_DralazaPosWeb/DralazaPosWeb.csproj -c Release -v q -nologo
node stubs/electron-host/licence-server.js & standins=$!
node stubs/electron-host/smtp-sink.js & standins="$standins $!"
node stubs/electron-host/web-services.js & standins="$standins $!"
trap 'kill $standins 2>/dev/null || true' EXIT
export DRALAZA_SMTP_HOST=127.0.0.1 DRALAZA_SMTP_PORT=2525
# Like the Electron host, start the program in its own folder (the Excel templates are found there).
node stubs/electron-host/host.js -- bash -c 'cd 001_DralazaPosWeb/bin/Release/net10.0 && exec dotnet Web.dll "$@"' web
