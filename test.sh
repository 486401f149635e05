#!/usr/bin/env bash
# Installs what is missing (Mono, Windows Forms, libgdiplus, Xvfb), builds, and runs the tests under Xvfb.
set -eo pipefail
cd "$(dirname "$0")"
pkgs="mono-devel libmono-system-windows-forms4.0-cil libmono-system-design4.0-cil libgdiplus xvfb xauth"
if ! dpkg -s $pkgs >/dev/null 2>&1; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $pkgs
fi
dotnet build tests/ZalvoZa.Tests -c Release
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
status=0
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/ZalvoZa.Tests/bin/Release/net48/ZalvoZa.Tests.dll -parallel none -noshadow | tee /tmp/zalvoza-tests.log || status=$?
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 \2 \3/p' /tmp/zalvoza-tests.log | tail -n 1 |
    awk '{ print $1 - $2 - $3 " passed, " $2 + $3 " failed" }'
exit $status
