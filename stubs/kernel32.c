/*
 * Stand-in for Windows' kernel32 INI functions, for running under Mono on Linux.
 * Mono loads it as libkernel32.so from beside the exe. Real INI reading and writing:
 * section and key matched without case, values trimmed, the default when absent,
 * backslashes in the path read as '/'; writing updates or adds the key, and adds the
 * section or the file when they are missing.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static void unix_path(const char *path, char *out, size_t size)
{
    size_t i;
    for (i = 0; path[i] && i + 1 < size; i++)
        out[i] = path[i] == '\\' ? '/' : path[i];
    out[i] = '\0';
}

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

/* Returns the section name when line is "[name]", else NULL. */
static char *section_of(char *line)
{
    char *s = trim(line), *close;
    if (*s != '[' || (close = strchr(s, ']')) == NULL)
        return NULL;
    *close = '\0';
    return trim(s + 1);
}

/* Returns the value and sets *key when line is "key=value", else NULL. */
static char *value_of(char *line, char **key)
{
    char *eq = strchr(line, '=');
    if (eq == NULL)
        return NULL;
    *eq = '\0';
    *key = trim(line);
    return trim(eq + 1);
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *file)
{
    char path[4096], line[4096], *name, *k, *v;
    const char *found = def ? def : "";
    int in_section = 0;
    FILE *f;

    unix_path(file, path, sizeof path);
    if ((f = fopen(path, "r")) != NULL) {
        while (fgets(line, sizeof line, f)) {
            if ((name = section_of(line)) != NULL) {
                in_section = strcasecmp(name, section) == 0;
                continue;
            }
            if (in_section && (v = value_of(line, &k)) != NULL && strcasecmp(k, key) == 0) {
                found = v;
                break;
            }
        }
    }
    if (size > 0) {
        strncpy(ret, found, size - 1);
        ret[size - 1] = '\0';
    }
    if (f != NULL)
        fclose(f);
    return size > 0 ? (int)strlen(ret) : 0;
}

int WritePrivateProfileString(const char *section, const char *key, const char *val,
                              const char *file)
{
    char path[4096], line[4096], copy[4096], *name, *k, *text = NULL;
    size_t len = 0;
    int in_section = 0, seen_section = 0, done = 0;
    FILE *f;

    unix_path(file, path, sizeof path);
    if ((f = fopen(path, "r")) != NULL) {
        fseek(f, 0, SEEK_END);
        len = (size_t)ftell(f);
        text = malloc(len + 1);
        rewind(f);
        len = fread(text, 1, len, f);
        text[len] = '\0';
        fclose(f);
    }
    if ((f = fopen(path, "w")) == NULL) {
        free(text);
        return 0;
    }
    for (char *p = text; p != NULL && *p; ) {
        char *nl = strchr(p, '\n');
        size_t n = nl ? (size_t)(nl - p + 1) : strlen(p);
        snprintf(line, sizeof line, "%.*s", (int)n, p);
        p += n;
        strcpy(copy, line);
        if ((name = section_of(copy)) != NULL) {
            if (in_section && !done) {
                fprintf(f, "%s=%s\n", key, val);
                done = 1;
            }
            in_section = strcasecmp(name, section) == 0;
            seen_section |= in_section;
        } else if (in_section && !done && value_of(copy, &k) != NULL && strcasecmp(k, key) == 0) {
            fprintf(f, "%s=%s\n", key, val);
            done = 1;
            continue;
        }
        fputs(line, f);
        if (line[strlen(line) - 1] != '\n')
            fputc('\n', f);
    }
    if (!done) {
        if (!seen_section)
            fprintf(f, "[%s]\n", section);
        fprintf(f, "%s=%s\n", key, val);
    }
    fclose(f);
    free(text);
    return 1;
}
