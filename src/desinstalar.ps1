# Uninstall script: removes everything in the folder the launcher was started from.
param(
    [Parameter(Mandatory = $true)]
    [string]$Origen
)

Get-ChildItem -LiteralPath $Origen -Force | Remove-Item -Recurse -Force
Write-Output "Desinstalado de $Origen"
