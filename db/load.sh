#!/bin/sh
# Starts MariaDB where it is not running, makes the database and its user, and loads db/schema.sql.
set -e
cd "$(dirname "$0")"
mysqladmin ping >/dev/null 2>&1 || service mariadb start
mysql -e "CREATE DATABASE IF NOT EXISTS iboss CHARACTER SET utf8mb4; CREATE USER IF NOT EXISTS 'iboss'@'localhost' IDENTIFIED BY 'iboss'; GRANT ALL ON iboss.* TO 'iboss'@'localhost';"
mysql iboss < schema.sql
