#!/usr/bin/env bash
# Starts Debian's vsftpd as the account's FTPS server: implicit TLS on 127.0.0.1:990, a self-signed
# certificate made now, and a local user whose home is the backup folder.
# usage: start.sh BACKUPFOLDER FTPUSER FTPPASSWORD   (as root; stop.sh stops it)
set -euo pipefail
backup=$(realpath "$1"); user=$2; password=$3
state=/tmp/restore-ftps
mkdir -p "$state" /var/run/vsftpd/empty
[ -f "$state/cert.pem" ] || openssl req -x509 -nodes -newkey rsa:2048 -days 30 -subj /CN=127.0.0.1 \
  -keyout "$state/key.pem" -out "$state/cert.pem" 2>/dev/null
id "$user" >/dev/null 2>&1 || useradd -M -s /bin/sh "$user"
usermod -d "$backup" "$user"
echo "$user:$password" | chpasswd
cat > "$state/vsftpd.conf" <<CONF
listen=YES
listen_address=127.0.0.1
listen_port=990
background=NO
local_enable=YES
write_enable=NO
chroot_local_user=YES
allow_writeable_chroot=YES
seccomp_sandbox=NO
pasv_enable=YES
pasv_address=127.0.0.1
pasv_min_port=40000
pasv_max_port=40100
ssl_enable=YES
implicit_ssl=YES
require_ssl_reuse=NO
force_local_logins_ssl=YES
force_local_data_ssl=YES
ssl_ciphers=HIGH
rsa_cert_file=$state/cert.pem
rsa_private_key_file=$state/key.pem
pam_service_name=vsftpd
secure_chroot_dir=/var/run/vsftpd/empty
CONF
"$(dirname "$0")/stop.sh"
vsftpd "$state/vsftpd.conf" </dev/null >/dev/null 2>&1 &
echo $! > "$state/vsftpd.pid"
for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/990) 2>/dev/null && exit 0; sleep 0.1; done
echo "vsftpd did not start" >&2; exit 1
