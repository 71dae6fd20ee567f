#!/usr/bin/env bash
# Starts CUPS with a queue "PDF" (CUPS-PDF): a print to it lands as a PDF in ~/PDF of the user.
# The program's printers name this queue in their Port.
set -euo pipefail
# lpstat -r exits 0 whether or not the scheduler runs: its answer tells.
running() { lpstat -r 2>/dev/null | grep -qx 'scheduler is running'; }
running || { cupsd; for i in $(seq 1 20); do running && break; sleep 0.5; done; }
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
