#!/usr/bin/env bash
# Checks the built launcher, bin/PridaVia.exe, started with mono from a folder as a user starts it.
root=$(cd "$(dirname "$0")/.." && pwd)
exe=$root/bin/PridaVia.exe
pass=0 fail=0
tmp=$(mktemp -d) && trap 'rm -rf "$tmp"' EXIT
check() { if [ "$2" = "$3" ]; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1: got [$2], want [$3]"; fi; }
new_data() { export XDG_DATA_HOME=$(mktemp -d -p "$tmp"); app=$XDG_DATA_HOME/PridaVia; }

# A folder with a PowerShell that records its working folder and arguments, then exits 7.
fake=$(mktemp -d -p "$tmp")
mkdir -p "$fake/WindowsPowerShell/v1.0"
printf '#!/bin/sh\npwd > %s/record\necho "$*" >> %s/record\nexit 7\n' "$fake" "$fake" > "$fake/WindowsPowerShell/v1.0/powershell.exe"
chmod +x "$fake/WindowsPowerShell/v1.0/powershell.exe"
ln -s WindowsPowerShell/v1.0/powershell.exe "$fake/WindowsPowerShell\\v1.0\\powershell.exe"

# Deploy and run: every payload file lands, a stale copy is overwritten, the real script exits 0.
new_data
mkdir -p "$app/Modules" && echo stale > "$app/Modules/Helper.ps1"
(cd "$root/stubs" && mono "$exe"); check "deploy: exit code" $? 0
check "deploy: main script" "$(cmp "$root/payload/PridaVia.ps1" "$app/PridaVia.ps1" && echo same)" same
for f in Tweaks.ps1 Helper.ps1 License.ps1 Supabase.ps1 license-public.xml; do
  check "deploy: Modules/$f" "$(cmp "$root/payload/$f" "$app/Modules/$f" && echo same)" same
done
check "deploy: no assets folder" "$([ -e "$app/assets" ] && echo made)" ""

# Hand-over: the launcher returns PowerShell's exit code, run in the app folder with these arguments.
new_data
(cd "$fake" && mono "$exe"); check "hand-over: exit code" $? 7
check "hand-over: working folder and arguments" "$(cat "$fake/record")" \
  "$app
-NoProfile -STA -ExecutionPolicy Bypass -WindowStyle Hidden -File $app/PridaVia.ps1"

# Issuer key: Tools/private.xml beside the exe is copied, unless private.xml stands beside the exe.
new_data
copy=$(mktemp -d -p "$tmp") && cp -r "$root/bin/." "$copy" && mkdir "$copy/Tools"
echo tools > "$copy/Tools/private.xml"
(cd "$fake" && mono "$copy/PridaVia.exe")
check "issuer key: from Tools" "$(cat "$app/Tools/private.xml")" tools
echo beside > "$copy/private.xml"
(cd "$fake" && mono "$copy/PridaVia.exe")
check "issuer key: beside the exe first" "$(cat "$app/Tools/private.xml")" beside

# Failure: no PowerShell in the start folder gives the error box and exit code 1.
new_data
msg=$(cd "$(mktemp -d -p "$tmp")" && mono "$exe" 2>&1 >/dev/null); check "failure: exit code" $? 1
check "failure: error box" "$msg" "PridaVia: PowerShell nao encontrado. Instale o Windows Management Framework."

echo "$pass passed, $fail failed"
[ "$fail" -eq 0 ]
