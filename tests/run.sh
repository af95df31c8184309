#!/usr/bin/env bash
# Builds the library and runs its tests under Xvfb; starts MariaDB and creates the test database and user when missing.
set -euo pipefail
cd "$(dirname "$0")/.."
service mariadb start >/dev/null
mariadb -u root -e "CREATE DATABASE IF NOT EXISTS asap_test CHARACTER SET utf8mb4;
    CREATE USER IF NOT EXISTS 'asap_test'@'127.0.0.1' IDENTIFIED BY 'asap_test';
    GRANT ALL ON asap_test.* TO 'asap_test'@'127.0.0.1';"
xvfb-run -a dotnet test tests/AsapExlibData.Tests "$@"
