#!/usr/bin/env bash
# Stops the FTPS server that start.sh started.
pkill -x vsftpd 2>/dev/null || true
for _ in $(seq 50); do pgrep -x vsftpd >/dev/null || exit 0; sleep 0.1; done
