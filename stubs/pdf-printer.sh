#!/usr/bin/env bash
# Printer stand-in, not part of the program: a CUPS queue "PDF" (Debian's cups-pdf) made the default
# printer, so receipts printed by the program land as PDF files under ~/PDF. Run as root.
set -e
if ! command -v cupsd >/dev/null || [ ! -e /usr/share/ppd/cups-pdf/CUPS-PDF_noopt.ppd ]; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y cups printer-driver-cups-pdf
fi
pgrep -x cupsd >/dev/null || cupsd
until lpstat -r 2>/dev/null | grep -q "is running"; do sleep 1; done
# Label-default=1 puts the job number before each file name, so a reprint does not overwrite the last one.
lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_noopt.ppd -o Label-default=1 -E
lpadmin -d PDF
