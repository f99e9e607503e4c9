/*
 * Stand-in for Windows' User32 messaging, for running under Mono on Linux.
 * Mono loads it as libUser32.so from beside the exe. There is no other program's
 * window here (the design program PMagic is not on this machine), so FindWindow
 * finds none and SendMessage delivers nothing.
 */
int FindWindow(const char *class_name, const char *window_name)
{
    (void)class_name;
    (void)window_name;
    return 0;
}

int SendMessage(int hwnd, int msg, int wparam, void *lparam)
{
    (void)hwnd;
    (void)msg;
    (void)wparam;
    (void)lparam;
    return 0;
}
