#!/usr/bin/env bash
# Installs what is missing (mono), builds the library, the example and the tests, and runs the
# tests under mono with xunit's console runner. A failing test fails the command.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete
fi
dotnet build example/Example.csproj
dotnet build tests/Tests.csproj
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
# The writers join paths with backslashes; -noshadow keeps the native library beside the tests.
MONO_IOMAP=all mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -noshadow
