#!/bin/sh
# The test command: starts MariaDB and loads db/schema.sql where needed, then builds and runs the tests.
set -e
cd "$(dirname "$0")/.."
sh db/load.sh
dotnet test tests
