#!/usr/bin/env bash
# Builds the site, starts the program on a fresh database (start.sh --fresh) and runs the tests against it.
# Arguments go to `dotnet test`, e.g. --filter Login.
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
bash "$ROOT/start.sh" --fresh
dotnet test "$ROOT/tests/Backend.Tests.csproj" --nologo "$@"
