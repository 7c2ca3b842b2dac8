#!/bin/sh
# Starts MariaDB where it is not running, makes the database and its user, and loads db/schema.sql.
# "sh db/load.sh fresh" drops the database first, so that every table is made as schema.sql has it now.
set -e
cd "$(dirname "$0")"
mysqladmin ping >/dev/null 2>&1 || service mariadb start
[ "$1" != fresh ] || mysql -e "DROP DATABASE IF EXISTS iboss"
mysql -e "CREATE DATABASE IF NOT EXISTS iboss CHARACTER SET utf8mb4; CREATE USER IF NOT EXISTS 'iboss'@'localhost' IDENTIFIED BY 'iboss'; GRANT ALL ON iboss.* TO 'iboss'@'localhost';"
mysql iboss < schema.sql
