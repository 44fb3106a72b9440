Add-Type -AssemblyName System.Windows.Forms
$form = [Windows.Forms.Form]::new()
$form.Text = '轻盘 DiskLite'
$list = [Windows.Forms.ListBox]::new()
$list.Dock = 'Fill'
$form.Controls.Add($list)
[IO.DriveInfo]::GetDrives() | Where-Object IsReady | ForEach-Object {
    [void]$list.Items.Add(('{0} {1} {2:N1} / {3:N1} GB' -f $_.Name, $_.DriveFormat, ($_.TotalFreeSpace / 1GB), ($_.TotalSize / 1GB)))
}
[void]$form.ShowDialog()
