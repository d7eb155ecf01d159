/* Stand-in for kernel32's GetUserDefaultUILanguage (Windows only). Mono reaches it through the
   dllmap in MELTEVEX/App.config. It answers 2052 (Simplified Chinese) when the locale named
   by LC_ALL, LC_MESSAGES or LANG is Chinese, else 1033 (English, United States). */
#include <stdlib.h>
#include <string.h>

unsigned short GetUserDefaultUILanguage(void)
{
    const char *names[] = { "LC_ALL", "LC_MESSAGES", "LANG" };
    for (int i = 0; i < 3; i++) {
        const char *value = getenv(names[i]);
        if (value != NULL && *value != '\0')
            return strncmp(value, "zh", 2) == 0 ? 2052 : 1033;
    }
    return 1033;
}
