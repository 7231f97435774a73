/*
 * Stand-in for the modem lines of a real serial port. Preloaded with LD_PRELOAD, it wraps
 * ioctl: where TIOCMGET or TIOCMSET fail with ENOTTY, as they do on the pseudo-terminal that
 * with-serial makes in place of a cable, it reports no modem lines and succeeds, so that Mono's
 * SerialPort can open the pseudo-terminal. Every other call is passed on unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        result = 0;
    }
    return result;
}
