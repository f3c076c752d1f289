#!/usr/bin/env bash
# Creates the shop's database (ralrovo_local), the central one (ralrovo_live) and the user the
# library connects as, then loads every .sql file here into both. Safe to run again.
# Run as a MariaDB administrator (root through the local socket by default).
set -e
cd "$(dirname "$0")"
user="${RALROVO_DB_USER:-ralrovo}"
password="${RALROVO_DB_PASSWORD:-ralrovo}"
mariadb <<SQL
CREATE DATABASE IF NOT EXISTS ralrovo_local CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS ralrovo_live CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS '$user'@'localhost' IDENTIFIED BY '$password';
CREATE USER IF NOT EXISTS '$user'@'%' IDENTIFIED BY '$password';
GRANT ALL PRIVILEGES ON ralrovo_local.* TO '$user'@'localhost', '$user'@'%';
GRANT ALL PRIVILEGES ON ralrovo_live.* TO '$user'@'localhost', '$user'@'%';
GRANT FILE ON *.* TO '$user'@'localhost', '$user'@'%';
FLUSH PRIVILEGES;
SQL
for db in ralrovo_local ralrovo_live; do
    mariadb "$db" < Tables.sql
    for f in *.sql; do
        [ "$f" = Tables.sql ] || mariadb "$db" < "$f"
    done
done
echo "ralrovo_local and ralrovo_live are ready."
