#!/usr/bin/env bash
# Builds everything and runs all tests (the README's test command).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ZaldaRo.slnx -nologo -v q
dotnet test tests/ZaldaRo.Tests --no-build -nologo
# The Windows Forms parts (net48) run under Mono on a virtual X display.
nuget_root=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
xvfb-run -a mono "$nuget_root/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/ZaldaRo.Presentation.Tests/bin/Debug/net48/ZaldaRo.Presentation.Tests.dll
