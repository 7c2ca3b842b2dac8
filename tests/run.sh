#!/bin/sh
# The test command: starts MariaDB and loads db/schema.sql into an empty database, then builds and runs the tests.
set -e
cd "$(dirname "$0")/.."
sh db/load.sh fresh
dotnet test tests
