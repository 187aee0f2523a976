/*
 * Stand-in for the few kernel32.dll calls this library makes, on Linux.
 * The console session is this process's session; a process handle is the pid of a child that
 * CreateProcessAsUserW (advapi32.c) started.
 */
#include <stdint.h>
#include <sys/types.h>
#include <sys/wait.h>
#include <unistd.h>

uint32_t WTSGetActiveConsoleSessionId(void)
{
    return (uint32_t)getsid(0);
}

/* Waits for the child process to end: WAIT_OBJECT_0, or WAIT_FAILED for a handle that is not a child. */
uint32_t WaitForSingleObject(void *handle, uint32_t milliseconds)
{
    int status;
    return handle && waitpid((pid_t)(intptr_t)handle, &status, 0) > 0 ? 0 : 0xFFFFFFFF;
}

int CloseHandle(void *handle)
{
    return handle != NULL;
}
