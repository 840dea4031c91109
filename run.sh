#!/usr/bin/env bash
# Builds everything, starts a fresh MariaDB on 127.0.0.1:3306 with user migrater and the
# data_source schema (and Xvfb when there is no DISPLAY), then runs the tests (bash run.sh test)
# or the example (bash run.sh example), and stops what it started.
set -euo pipefail
cd "$(dirname "$0")"
mode=${1:-test}
export PATH="$PATH:/usr/sbin"

dotnet build tests/Tests.csproj -c Release -nologo -v q
dotnet build example/Example.csproj -c Release -nologo -v q

tmp=$(mktemp -d)
pids=()
stop() {
    for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; wait "$pid" 2>/dev/null || true; done
    rm -rf "$tmp"
}
trap stop EXIT

mysql_install_db --user=root --datadir="$tmp/db" --skip-test-db >"$tmp/install.log" 2>&1
mysqld --user=root --datadir="$tmp/db" --socket="$tmp/mysql.sock" --pid-file="$tmp/mysqld.pid" \
    --bind-address=127.0.0.1 --port=3306 --skip-name-resolve >"$tmp/mysqld.log" 2>&1 &
pids+=($!)
for _ in $(seq 60); do
    mysqladmin --socket="$tmp/mysql.sock" -uroot ping >/dev/null 2>&1 && break
    sleep 1
done
mysql --socket="$tmp/mysql.sock" -uroot -e "create database migrater; create user 'migrater'@'%' identified by '<password>'; grant all on migrater.* to 'migrater'@'%';"
mysql --socket="$tmp/mysql.sock" -uroot migrater < 001_DataSource/data_source.sql

if [ -z "${DISPLAY:-}" ]; then
    Xvfb :99 -nolisten tcp >"$tmp/xvfb.log" 2>&1 &
    pids+=($!)
    export DISPLAY=:99
    for _ in $(seq 30); do [ -e /tmp/.X11-unix/X99 ] && break; sleep 0.5; done
fi

export MONO_IOMAP=all DATASOURCE_HOST=127.0.0.1
if [ "$mode" = example ]; then
    mono example/bin/Release/net48/Example.exe
else
    runner=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
    mono "$runner" tests/bin/Release/net48/Tests.dll -noshadow
fi
