/*
 * Stand-in for ObrotroReceiverUpdaterHelper.dll, the product's native updater helper (its updater engine),
 * which cannot be had here. It has only the exports that this library calls, and answers from the environment:
 *   OBROTRO_UPDATER_UI_LOG          the UI log file (default: ObrotroUpdaterUI.log in the temp folder)
 *   OBROTRO_PREVIOUS_ADMIN_INSTALL  1: IsPreviousAdminInstall is true
 *   OBROTRO_SHOW_SF_POLICY_POPUP    1: IsShowSFPolicyPopUp is true
 *   OBROTRO_AUTOUPDATE_STATE        what GetAutoUpdateState answers (0, AUTO, where unset)
 * The calls that change the updater's state write what they were given as a line of the UI log.
 */
#include <stdarg.h>
#include <stdio.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include "utf16.h"

static int env_is(const char *name, const char *value)
{
    const char *v = getenv(name);
    return v && strcmp(v, value) == 0;
}

static void log_line(const char *format, ...)
{
    char path[4096];
    const char *file = getenv("OBROTRO_UPDATER_UI_LOG");
    if (!file || !*file) {
        const char *tmp = getenv("TMPDIR");
        snprintf(path, sizeof path, "%s/ObrotroUpdaterUI.log", tmp && *tmp ? tmp : "/tmp");
        file = path;
    }
    FILE *f = fopen(file, "a");
    if (!f)
        return;
    va_list args;
    va_start(args, format);
    vfprintf(f, format, args);
    va_end(args);
    fputc('\n', f);
    fclose(f);
}

void WriteUILog(const uint16_t *log)
{
    char *text = utf16_to_utf8(log);
    log_line("%s", text ? text : "");
    free(text);
}

int SetAutoUpdateCallConfig(int scenario, const uint16_t *pluginList)
{
    char *plugins = utf16_to_utf8(pluginList);
    log_line("SetAutoUpdateCallConfig scenario=%d plugins=%s", scenario, plugins ? plugins : "");
    free(plugins);
    return 0;
}

void UpdateSpecifiedPluginStatus(const uint16_t *pluginId, int status)
{
    char *id = utf16_to_utf8(pluginId);
    log_line("UpdateSpecifiedPluginStatus plugin=%s status=%d", id ? id : "", status);
    free(id);
}

unsigned int SetUpdaterCheckTimeAsCurrentTime(void)
{
    char now[32];
    time_t t = time(NULL);
    strftime(now, sizeof now, "%Y-%m-%dT%H:%M:%S", localtime(&t));
    log_line("SetUpdaterCheckTimeAsCurrentTime %s", now);
    return 0;
}

unsigned int UpdaterCleanUp(void)
{
    log_line("UpdaterCleanUp");
    return 0;
}

int GetAutoUpdateState(void *policyInfo, int sessionId, void *userSessionToken)
{
    const char *state = getenv("OBROTRO_AUTOUPDATE_STATE");
    return state ? atoi(state) : 0;
}

int IsPreviousAdminInstall(void)
{
    return env_is("OBROTRO_PREVIOUS_ADMIN_INSTALL", "1");
}

int IsShowSFPolicyPopUp(void)
{
    return env_is("OBROTRO_SHOW_SF_POLICY_POPUP", "1");
}

int IsUserAdmin(void)
{
    return geteuid() == 0;
}
