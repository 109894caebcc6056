#!/usr/bin/env bash
# Starts an FTP server (vsftpd) and an SFTP server (openssh-server) on 127.0.0.1 for the PritaRen
# FTP tests, with a local user whose home is a new temporary folder, and exports where they are.
# Run as root after `apt-get install -y vsftpd openssh-server`, sourced so the settings reach the tests:
#   source tests/FensaRex.Tests/Servers/start-ftp-servers.sh
# Sets PRITAREN_FTP_HOST, PRITAREN_FTP_PORT, PRITAREN_SFTP_PORT, PRITAREN_FTP_USER, PRITAREN_FTP_PASSWORD
# and PRITAREN_FTP_HOME (the user's folder on both servers).
# Stop them with: kill $(cat "$PRITAREN_FTP_ROOT"/*.pid)
PRITAREN_FTP_ROOT="$(mktemp -d /tmp/pritaren-ftp.XXXXXX)"
export PRITAREN_FTP_HOST=127.0.0.1
export PRITAREN_FTP_PORT="${PRITAREN_FTP_PORT:-2121}"
export PRITAREN_SFTP_PORT="${PRITAREN_SFTP_PORT:-2222}"
export PRITAREN_FTP_USER="${PRITAREN_FTP_USER:-pritarentest}"
export PRITAREN_FTP_PASSWORD="$(head -c 12 /dev/urandom | od -An -tx1 | tr -d ' \n')"
export PRITAREN_FTP_ROOT
export PRITAREN_FTP_HOME="$PRITAREN_FTP_ROOT/home"

id "$PRITAREN_FTP_USER" >/dev/null 2>&1 || useradd -M -s /bin/bash "$PRITAREN_FTP_USER"
usermod -d "$PRITAREN_FTP_ROOT/home" "$PRITAREN_FTP_USER"
echo "$PRITAREN_FTP_USER:$PRITAREN_FTP_PASSWORD" | chpasswd
chmod 755 "$PRITAREN_FTP_ROOT"
mkdir -p "$PRITAREN_FTP_ROOT/home" /var/run/vsftpd/empty /run/sshd
chown "$PRITAREN_FTP_USER" "$PRITAREN_FTP_ROOT/home"

cat > "$PRITAREN_FTP_ROOT/vsftpd.conf" <<CONF
listen=YES
listen_ipv6=NO
listen_address=127.0.0.1
listen_port=$PRITAREN_FTP_PORT
background=YES
anonymous_enable=NO
local_enable=YES
write_enable=YES
local_umask=022
pasv_enable=YES
pasv_address=127.0.0.1
pasv_min_port=30000
pasv_max_port=30100
seccomp_sandbox=NO
secure_chroot_dir=/var/run/vsftpd/empty
pam_service_name=vsftpd
xferlog_enable=NO
CONF
/usr/sbin/vsftpd "$PRITAREN_FTP_ROOT/vsftpd.conf"
sleep 1
pgrep -n -f "vsftpd $PRITAREN_FTP_ROOT/vsftpd.conf" > "$PRITAREN_FTP_ROOT/vsftpd.pid"

ssh-keygen -q -t ed25519 -N '' -f "$PRITAREN_FTP_ROOT/ssh_host_ed25519_key"
cat > "$PRITAREN_FTP_ROOT/sshd_config" <<CONF
ListenAddress 127.0.0.1
Port $PRITAREN_SFTP_PORT
HostKey $PRITAREN_FTP_ROOT/ssh_host_ed25519_key
PidFile $PRITAREN_FTP_ROOT/sshd.pid
PasswordAuthentication yes
KbdInteractiveAuthentication no
UsePAM yes
AllowUsers $PRITAREN_FTP_USER
Subsystem sftp internal-sftp
CONF
/usr/sbin/sshd -f "$PRITAREN_FTP_ROOT/sshd_config"
