/*
 * Stand-in for user32's FindWindow and SendMessage together with the shredder's core process,
 * for machines without user32 (Mono loads it as libuser32.so for "user32.dll").
 * The core counts as running while CORESHREDDER_LOG names a file: FindWindow then finds the
 * core's window by its title, and every message sent to it is appended to that file as one
 * line: the message number, wParam, and the text, or (none) when there is none.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define CORE_WINDOW ((intptr_t)1)

intptr_t FindWindow(const char *className, const char *windowName)
{
    if (getenv("CORESHREDDER_LOG") == NULL || windowName == NULL || strcmp(windowName, "CORESHREDDER") != 0)
        return 0;
    return CORE_WINDOW;
}

intptr_t SendMessage(intptr_t window, unsigned int message, intptr_t wParam, const char *text)
{
    const char *log = getenv("CORESHREDDER_LOG");
    FILE *file;

    if (log == NULL || window != CORE_WINDOW || (file = fopen(log, "a")) == NULL)
        return 0;
    fprintf(file, "%u %ld %s\n", message, (long)wParam, text != NULL ? text : "(none)");
    fclose(file);
    return 1;
}
