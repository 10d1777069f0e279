/* Stand-in for the modem control lines of a serial device, for pseudo-terminals. A socat pty pair
   stands in for a serial cable here, but a pty has no modem lines, and Mono's SerialPort.Open sets
   DTR and RTS and fails on it. Preloaded (LD_PRELOAD=libptymodem.so), this answers the modem line
   requests (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) that a pty refuses, keeping the lines set per
   descriptor; every other request goes to the real ioctl. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines[1024];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl) real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && fd >= 0 && fd < 1024 && arg &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        int *value = arg;
        if (request == TIOCMGET) *value = lines[fd] | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR;
        else if (request == TIOCMSET) lines[fd] = *value;
        else if (request == TIOCMBIS) lines[fd] |= *value;
        else lines[fd] &= ~*value;
        return 0;
    }
    return result;
}
