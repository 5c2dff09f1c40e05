/* Stand-in for the modem lines and line settings of a real serial port.
 * A Linux pty, which carries the adapter stand-in's bytes, has no RTS, DTR or
 * CTS and drops parity. Loaded with LD_PRELOAD into the program, this library
 * answers TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC, and takes tcsetattr, for a
 * tty without modem lines, and shares that line state with the stand-in
 * through the file named by BLE_SPP_LINES: six ints, RTS, DTR, CTS, baud rate,
 * parity (0 none, 1 odd, 2 even) and stop bits. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdlib.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

enum { RTS, DTR, CTS, BAUD, PARITY, STOPBITS };

static int (*real_ioctl)(int, unsigned long, void *);
static int (*real_tcsetattr)(int, int, const struct termios *);

__attribute__((constructor)) static void find_real_calls(void)
{
    real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
}

/* The file of the line state, or -1 where fd has modem lines of its own. */
static int lines_file(int fd)
{
    int bits;
    if (fd <= 2 || !isatty(fd) || real_ioctl(fd, TIOCMGET, &bits) == 0 || !getenv("BLE_SPP_LINES"))
        return -1;
    return open(getenv("BLE_SPP_LINES"), O_RDWR);
}

static int get_line(int file, int line)
{
    int value = 0;
    pread(file, &value, sizeof value, line * sizeof value);
    return value;
}

static void set_line(int file, int line, int value)
{
    pwrite(file, &value, sizeof value, line * sizeof value);
}

int ioctl(int fd, unsigned long request, ...)
{
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);

    int file = -1;
    if (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)
        file = lines_file(fd);
    if (file < 0)
        return real_ioctl(fd, request, arg);

    int *bits = arg;
    int now = (get_line(file, RTS) ? TIOCM_RTS : 0) | (get_line(file, DTR) ? TIOCM_DTR : 0)
              | (get_line(file, CTS) ? TIOCM_CTS : 0);
    int next = request == TIOCMSET ? *bits
             : request == TIOCMBIS ? now | *bits
             : request == TIOCMBIC ? now & ~*bits : now;
    if (request == TIOCMGET)
        *bits = now;
    else {
        set_line(file, RTS, (next & TIOCM_RTS) != 0);
        set_line(file, DTR, (next & TIOCM_DTR) != 0);
    }
    close(file);
    return 0;
}

static const struct { speed_t code; int rate; } rates[] = {
    { B1200, 1200 }, { B2400, 2400 }, { B4800, 4800 }, { B9600, 9600 }, { B19200, 19200 },
    { B38400, 38400 }, { B57600, 57600 }, { B115200, 115200 }, { B230400, 230400 },
};

int tcsetattr(int fd, int actions, const struct termios *t)
{
    int file = lines_file(fd);
    if (file < 0)
        return real_tcsetattr(fd, actions, t);

    int rate = 0;
    for (size_t i = 0; i < sizeof rates / sizeof rates[0]; i++)
        if (rates[i].code == cfgetospeed(t))
            rate = rates[i].rate;
    set_line(file, BAUD, rate);
    set_line(file, PARITY, !(t->c_cflag & PARENB) ? 0 : (t->c_cflag & PARODD) ? 1 : 2);
    set_line(file, STOPBITS, (t->c_cflag & CSTOPB) ? 2 : 1);
    close(file);

    struct termios plain = *t;
    plain.c_cflag &= ~(PARENB | PARODD);
    return real_tcsetattr(fd, actions, &plain);
}
