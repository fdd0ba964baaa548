$ErrorActionPreference = 'Stop'
$modules = Join-Path $PSScriptRoot 'Modules'
. (Join-Path $modules 'Helper.ps1')
. (Join-Path $modules 'License.ps1')
. (Join-Path $modules 'Supabase.ps1')
. (Join-Path $modules 'Tweaks.ps1')
