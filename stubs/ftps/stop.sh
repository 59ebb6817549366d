#!/usr/bin/env bash
# Stops the FTPS server that start.sh started: the one process id it kept, no other vsftpd.
pidfile=/tmp/restore-ftps/vsftpd.pid
[ -f "$pidfile" ] || exit 0
pid=$(cat "$pidfile")
kill "$pid" 2>/dev/null || true
# gone, or a zombie that init has yet to reap
for _ in $(seq 50); do case $(ps -o stat= -p "$pid") in ""|Z*) break ;; esac; sleep 0.1; done
rm -f "$pidfile"
