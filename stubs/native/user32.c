/*
 * Stand-in for user32.dll's SendMessageTimeoutW, on Linux. The windows of this desktop are files in the
 * folder named by OBROTRO_WINDOWS: a window is there when a file named by its handle's number is.
 * WM_COPYDATA appends the data's bytes to that file, and the window answers 1.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define WM_COPYDATA 74

typedef struct {
    intptr_t dwData;
    int32_t cbData;
    void *lpData;
} COPYDATASTRUCT;

intptr_t SendMessageTimeoutW(intptr_t window, uint32_t message, intptr_t wParam, intptr_t lParam, uint32_t flags, uint32_t timeout, int32_t *result)
{
    char path[4096];
    const char *windows = getenv("OBROTRO_WINDOWS");
    snprintf(path, sizeof path, "%s/%ld", windows ? windows : ".", (long)window);
    FILE *file = fopen(path, "r+");
    if (!file)
        return 0;

    if (message == WM_COPYDATA && lParam) {
        const COPYDATASTRUCT *data = (const COPYDATASTRUCT *)lParam;
        fseek(file, 0, SEEK_END);
        fwrite(data->lpData, 1, (size_t)data->cbData, file);
    }

    fclose(file);
    *result = 1;
    return 1;
}
