/*
 * Stand-in for wtsapi32.dll's WTSQueryUserToken, on Linux: the console session (this process's
 * session, see kernel32.c) has a token that stands for the user running the process; other sessions have none.
 */
#include <stdint.h>
#include <unistd.h>

int WTSQueryUserToken(uint32_t sessionId, void **token)
{
    /* The token is the user's uid plus one, so that root's is not zero. */
    *token = sessionId == (uint32_t)getsid(0) ? (void *)(intptr_t)(getuid() + 1) : NULL;
    return *token != NULL;
}
