/*
 * Stand-in for the oscilloscope's USB virtual COM port: a preload library (LD_PRELOAD).
 * When a path that is opened names a Unix socket (the scope stand-in's), it connects to it and
 * returns that socket, so Mono's SerialPort can open it as a port. For a socket, tcgetattr and
 * tcsetattr succeed, tcflush of the input queue discards what is waiting, and ioctl
 * TIOCMGET/TIOCMSET succeed. Every other call goes to libc unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <fcntl.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/un.h>
#include <termios.h>
#include <unistd.h>

static int is_socket(int fd) {
	struct stat st;
	return fstat(fd, &st) == 0 && S_ISSOCK(st.st_mode);
}

/* -1 when the path is no Unix socket, else the connected socket (or -2 when refused) */
static int open_socket(const char *path, int flags) {
	struct stat st;
	struct sockaddr_un addr;
	if (stat(path, &st) != 0 || !S_ISSOCK(st.st_mode) || strlen(path) >= sizeof(addr.sun_path))
		return -1;
	int fd = socket(AF_UNIX, SOCK_STREAM, 0);
	memset(&addr, 0, sizeof(addr));
	addr.sun_family = AF_UNIX;
	strcpy(addr.sun_path, path);
	if (fd < 0 || connect(fd, (struct sockaddr *)&addr, sizeof(addr)) != 0) {
		if (fd >= 0)
			close(fd);
		return -2;
	}
	if (flags & O_NONBLOCK)
		fcntl(fd, F_SETFL, O_NONBLOCK);
	return fd;
}

int open(const char *path, int flags, ...) {
	va_list ap;
	va_start(ap, flags);
	mode_t mode = (flags & (O_CREAT | O_TMPFILE)) ? va_arg(ap, mode_t) : 0;
	va_end(ap);
	int fd = open_socket(path, flags);
	if (fd == -1) {
		int (*real)(const char *, int, ...) = dlsym(RTLD_NEXT, "open");
		return real(path, flags, mode);
	}
	return fd < 0 ? -1 : fd;
}
int open64(const char *path, int flags, ...) __attribute__((alias("open")));

int tcgetattr(int fd, struct termios *attr) {
	if (is_socket(fd)) {
		memset(attr, 0, sizeof(*attr));
		return 0;
	}
	int (*real)(int, struct termios *) = dlsym(RTLD_NEXT, "tcgetattr");
	return real(fd, attr);
}

int tcsetattr(int fd, int action, const struct termios *attr) {
	if (is_socket(fd))
		return 0;
	int (*real)(int, int, const struct termios *) = dlsym(RTLD_NEXT, "tcsetattr");
	return real(fd, action, attr);
}

int tcflush(int fd, int queue) {
	char buf[4096];
	if (is_socket(fd)) {
		if (queue != TCOFLUSH)
			while (recv(fd, buf, sizeof(buf), MSG_DONTWAIT) > 0)
				;
		return 0;
	}
	int (*real)(int, int) = dlsym(RTLD_NEXT, "tcflush");
	return real(fd, queue);
}

int ioctl(int fd, unsigned long request, ...) {
	va_list ap;
	va_start(ap, request);
	void *arg = va_arg(ap, void *);
	va_end(ap);
	if ((request == TIOCMGET || request == TIOCMSET) && is_socket(fd)) {
		if (request == TIOCMGET)
			*(int *)arg = 0;
		return 0;
	}
	int (*real)(int, unsigned long, ...) = dlsym(RTLD_NEXT, "ioctl");
	return real(fd, request, arg);
}
