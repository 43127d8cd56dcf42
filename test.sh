#!/usr/bin/env bash
# Builds everything and runs all tests (the README's test command).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ZaldaRo.slnx -nologo -v q
dotnet test tests/ZaldaRo.Tests --no-build -nologo
