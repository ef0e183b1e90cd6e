/* Stand-in for the native peer-to-peer libraries libIOTCAPIs.so and libRDTAPIs.so: only the functions
   RDTLibraryBroker calls. A UId is mapped to a loopback address by the setting P2P_STANDIN_PANELS
   ("UID=127.0.0.1:port,UID2=127.0.0.1:port2"); a session is a TCP connection there (the session id is
   its socket), and its one RDT channel is the same byte stream. Built twice, once under each
   library's name; no state is kept, so the two copies agree. */
#include <arpa/inet.h>
#include <errno.h>
#include <netinet/in.h>
#include <poll.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define ER_NOT_MAPPED (-90)   /* the UId is not in the setting, or not at a loopback address */
#define ER_CONNECT (-20)      /* nothing listens at the mapped address */
#define ER_INVALID_ID (-14)   /* no such session or channel */
#define ER_TIMEOUT (-3)       /* RDT_Read: nothing arrived in time */
#define ER_REMOTE_CLOSED (-2) /* the other end closed the link */
#define ER_FAIL (-1)

static int lookup(const char *uid, char *host, int *port)
{
    const char *map = getenv("P2P_STANDIN_PANELS");
    size_t n = strlen(uid);
    while (map && *map) {
        const char *end = strchr(map, ',');
        size_t len = end ? (size_t)(end - map) : strlen(map);
        const char *colon = memchr(map, ':', len);
        if (len > n + 1 && map[n] == '=' && strncmp(map, uid, n) == 0 && colon && colon > map + n + 1
            && (size_t)(colon - map - n - 1) < 64) {
            memcpy(host, map + n + 1, colon - map - n - 1);
            host[colon - map - n - 1] = 0;
            *port = atoi(colon + 1);
            return 0;
        }
        map = end ? end + 1 : 0;
    }
    return -1;
}

int IOTC_Initialize2(unsigned short udpPort) { (void)udpPort; return 0; }
int IOTC_DeInitialize(void) { return 0; }

int IOTC_Connect_ByUID(const char *uid)
{
    char host[64];
    int port, fd;
    struct sockaddr_in addr;
    if (uid == 0 || lookup(uid, host, &port) != 0) return ER_NOT_MAPPED;
    memset(&addr, 0, sizeof addr);
    addr.sin_family = AF_INET;
    addr.sin_port = htons((unsigned short)port);
    if (inet_pton(AF_INET, host, &addr.sin_addr) != 1 || ntohl(addr.sin_addr.s_addr) >> 24 != 127) return ER_NOT_MAPPED;
    fd = socket(AF_INET, SOCK_STREAM, 0);
    if (fd < 0) return ER_FAIL;
    if (connect(fd, (struct sockaddr *)&addr, sizeof addr) != 0) { close(fd); return ER_CONNECT; }
    return fd;
}

void IOTC_Session_Close(int sid)
{
    if (sid >= 0) close(sid);
}

int RDT_Initialize(void) { return 0; }
int RDT_DeInitialize(void) { return 0; }

/* One channel per session: the channel id is the session id. */
int RDT_Create(int sid, int timeoutMs, unsigned char channel)
{
    (void)timeoutMs; (void)channel;
    return sid >= 0 ? sid : ER_INVALID_ID;
}

/* Ends the channel; a read waiting on it returns ER_REMOTE_CLOSED. */
int RDT_Destroy(int ch)
{
    return ch >= 0 && shutdown(ch, SHUT_RDWR) == 0 ? 0 : ER_INVALID_ID;
}

int RDT_Write(int ch, const unsigned char *buf, int size)
{
    if (ch < 0) return ER_INVALID_ID;
    for (int sent = 0; sent < size;) {
        ssize_t n = send(ch, buf + sent, size - sent, MSG_NOSIGNAL);
        if (n < 0 && errno == EINTR) continue;
        if (n <= 0) return ER_REMOTE_CLOSED;
        sent += (int)n;
    }
    return size;
}

/* Returns the bytes that arrived (at most size), waiting up to timeoutMs for the first. */
int RDT_Read(int ch, char *buf, int size, int timeoutMs)
{
    if (ch < 0) return ER_INVALID_ID;
    struct pollfd p = { ch, POLLIN, 0 };
    int r;
    do r = poll(&p, 1, timeoutMs); while (r < 0 && errno == EINTR);
    if (r == 0) return ER_TIMEOUT;
    if (r < 0) return ER_FAIL;
    ssize_t n = recv(ch, buf, size, 0);
    return n > 0 ? (int)n : ER_REMOTE_CLOSED;
}
