/*
 * Stand-in for the advapi32.dll calls this library makes to launch a process in the logged-on
 * user's context, on Linux. A token stands for the user running this process (see wtsapi32.c);
 * CreateProcessAsUserW really starts the program, as that user.
 */
#define _GNU_SOURCE
#include <spawn.h>
#include <string.h>
#include "utf16.h"

extern char **environ;

typedef struct {
    void *hProcess;
    void *hThread;
    uint32_t dwProcessId;
    uint32_t dwThreadId;
} PROCESS_INFORMATION;

int ImpersonateLoggedOnUser(void *token)
{
    return token != NULL;
}

int RevertToSelf(void)
{
    return 1;
}

int DuplicateTokenEx(void *token, uint32_t access, void *attributes, int level, int type, void **newToken)
{
    *newToken = token;
    return token != NULL;
}

/* The command line, split at spaces outside double quotes (the quotes dropped), gives the program's path and its
 * arguments; it starts in currentDirectory. */
int CreateProcessAsUserW(void *token, const uint16_t *applicationName, const uint16_t *commandLine, void *processAttributes,
                         void *threadAttributes, int inheritHandles, uint32_t creationFlags, void *environment,
                         const uint16_t *currentDirectory, void *startupInfo, PROCESS_INFORMATION *processInformation)
{
    memset(processInformation, 0, sizeof *processInformation);
    char *line = utf16_to_utf8(commandLine);
    char *directory = utf16_to_utf8(currentDirectory);
    char **argv = calloc(line ? strlen(line) / 2 + 2 : 1, sizeof *argv);
    int argc = 0;
    char *out = line;
    for (char *in = line; in && *in;) {
        if (*in == ' ') {
            in++;
            continue;
        }
        argv[argc++] = out;
        for (int quoted = 0; *in && (quoted || *in != ' '); in++) {
            if (*in == '"')
                quoted = !quoted;
            else
                *out++ = *in;
        }
        if (*in)
            in++;
        *out++ = '\0';
    }

    pid_t pid = 0;
    int started = 0;
    if (token && argc > 0) {
        posix_spawn_file_actions_t actions;
        posix_spawn_file_actions_init(&actions);
        if (directory && *directory)
            posix_spawn_file_actions_addchdir_np(&actions, directory);
        started = posix_spawn(&pid, argv[0], &actions, NULL, argv, environ) == 0;
        posix_spawn_file_actions_destroy(&actions);
    }

    if (started) {
        processInformation->hProcess = (void *)(intptr_t)pid;
        processInformation->dwProcessId = (uint32_t)pid;
    }

    free(argv);
    free(line);
    free(directory);
    return started;
}
