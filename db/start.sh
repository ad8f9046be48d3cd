#!/usr/bin/env bash
# Starts the MariaDB server that stands in for SQL Server, creates the SAMS database and
# its user, and loads the schema and stored procedures. Safe to run again.
set -euo pipefail
cd "$(dirname "$0")"
export PATH="$PATH:/usr/sbin:/sbin"

if ! command -v mariadbd >/dev/null 2>&1; then
	export DEBIAN_FRONTEND=noninteractive
	apt-get update
	apt-get install -y mariadb-server
fi

if ! mariadb-admin ping --silent >/dev/null 2>&1; then
	service mariadb start
fi
for i in $(seq 1 30); do
	mariadb-admin ping --silent >/dev/null 2>&1 && break
	sleep 1
done

mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS SAMS;
CREATE USER IF NOT EXISTS 'sams'@'localhost' IDENTIFIED BY 'sams';
GRANT ALL PRIVILEGES ON SAMS.* TO 'sams'@'localhost';
SQL
mariadb SAMS < SAMS.sql
