/* Stand-in for the two user32.dll calls behind Taskbar. This desktop has no Windows taskbar
   ("Shell_TrayWnd"), so no window is found and nothing is shown or hidden. */

void *FindWindow(const char *className, const char *windowName)
{
    return 0;
}

int ShowWindow(void *window, int command)
{
    return 0;
}
