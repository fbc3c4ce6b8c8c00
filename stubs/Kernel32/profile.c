/*
 * Stand-in for the INI-file functions of Windows' Kernel32.dll, which Configuration.IniFile
 * calls: GetPrivateProfileString, GetPrivateProfileSectionNamesA and WritePrivateProfileString.
 * Mono reaches it through the dllmap in IAPTool.exe.config. As on Windows: section and key names
 * match without regard to case, names and values are trimmed, '\' in a path is taken as '/', a
 * missing file or key gives the default, and writing creates the file, section or key.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_LINES 4096
#define LINE_SIZE 1024

typedef struct {
    char text[MAX_LINES][LINE_SIZE];
    int count;
} Lines;

static void unix_path(const char *path, char *out, size_t size) {
    size_t i;
    for (i = 0; path[i] != '\0' && i + 1 < size; i++) {
        out[i] = path[i] == '\\' ? '/' : path[i];
    }
    out[i] = '\0';
}

/* Reads the file's lines without their line ends; 0 when the file is missing. */
static int read_lines(const char *path, Lines *lines) {
    char name[4096];
    FILE *file;
    lines->count = 0;
    unix_path(path, name, sizeof name);
    file = fopen(name, "r");
    if (file == NULL) {
        return 0;
    }
    while (lines->count < MAX_LINES && fgets(lines->text[lines->count], LINE_SIZE, file) != NULL) {
        lines->text[lines->count][strcspn(lines->text[lines->count], "\r\n")] = '\0';
        lines->count++;
    }
    fclose(file);
    return 1;
}

static int write_lines(const char *path, const Lines *lines) {
    char name[4096];
    FILE *file;
    int i;
    unix_path(path, name, sizeof name);
    file = fopen(name, "w");
    if (file == NULL) {
        return 0;
    }
    for (i = 0; i < lines->count; i++) {
        fprintf(file, "%s\r\n", lines->text[i]);
    }
    return fclose(file) == 0;
}

/* Copies s without its leading and trailing blanks, at most len characters of it. */
static void trimmed(const char *s, size_t len, char *out, size_t size) {
    while (len > 0 && isspace((unsigned char)*s)) {
        s++;
        len--;
    }
    while (len > 0 && isspace((unsigned char)s[len - 1])) {
        len--;
    }
    if (len >= size) {
        len = size - 1;
    }
    memcpy(out, s, len);
    out[len] = '\0';
}

/* The name of a "[name]" line, or 0 when the line is no section header. */
static int section_of(const char *line, char *name, size_t size) {
    const char *end;
    while (isspace((unsigned char)*line)) {
        line++;
    }
    end = strchr(line, ']');
    if (*line != '[' || end == NULL) {
        return 0;
    }
    trimmed(line + 1, (size_t)(end - line - 1), name, size);
    return 1;
}

/* The key of a "key=value" line and where its value starts, or 0 for other lines. */
static int key_of(const char *line, char *key, size_t size, const char **value) {
    const char *equals = strchr(line, '=');
    char name[LINE_SIZE];
    if (equals == NULL || section_of(line, name, sizeof name)) {
        return 0;
    }
    trimmed(line, (size_t)(equals - line), key, size);
    *value = equals + 1;
    return key[0] != ';' && key[0] != '\0';
}

/* The line after the header of the section, or -1 when the section is missing. */
static int find_section(const Lines *lines, const char *section) {
    char name[LINE_SIZE];
    int i;
    for (i = 0; i < lines->count; i++) {
        if (section_of(lines->text[i], name, sizeof name) && strcasecmp(name, section) == 0) {
            return i + 1;
        }
    }
    return -1;
}

/* The end of the section that starts at line first: the next header or the end of the file. */
static int section_end(const Lines *lines, int first) {
    char name[LINE_SIZE];
    while (first < lines->count && !section_of(lines->text[first], name, sizeof name)) {
        first++;
    }
    return first;
}

static int find_key(const Lines *lines, int first, const char *key, const char **value) {
    char name[LINE_SIZE];
    int i, end = section_end(lines, first);
    for (i = first; i < end; i++) {
        if (key_of(lines->text[i], name, sizeof name, value) && strcasecmp(name, key) == 0) {
            return i;
        }
    }
    return -1;
}

static void remove_lines(Lines *lines, int first, int count) {
    memmove(lines->text[first], lines->text[first + count],
            (size_t)(lines->count - first - count) * LINE_SIZE);
    lines->count -= count;
}

static int insert_line(Lines *lines, int at, const char *text) {
    if (lines->count >= MAX_LINES) {
        return 0;
    }
    memmove(lines->text[at + 1], lines->text[at], (size_t)(lines->count - at) * LINE_SIZE);
    snprintf(lines->text[at], LINE_SIZE, "%s", text);
    lines->count++;
    return 1;
}

static Lines lines;

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *path) {
    char value[LINE_SIZE];
    const char *found = NULL;
    int first;
    if (size <= 0) {
        return 0;
    }
    trimmed(def != NULL ? def : "", def != NULL ? strlen(def) : 0, value, sizeof value);
    if (read_lines(path, &lines) && (first = find_section(&lines, section)) >= 0
        && find_key(&lines, first, key, &found) >= 0) {
        trimmed(found, strlen(found), value, sizeof value);
    }
    snprintf(ret, (size_t)size, "%s", value);
    return (int)strlen(ret);
}

/* Every section name, each ended by a zero, and one more zero at the end. */
int GetPrivateProfileSectionNamesA(char *buffer, int size, const char *path) {
    char name[LINE_SIZE];
    int i, used = 0;
    size_t len;
    if (size < 2) {
        return 0;
    }
    if (read_lines(path, &lines)) {
        for (i = 0; i < lines.count; i++) {
            if (!section_of(lines.text[i], name, sizeof name)) {
                continue;
            }
            len = strlen(name);
            if (used + (int)len + 2 > size) {
                buffer[size - 2] = buffer[size - 1] = '\0';
                return size - 2;
            }
            memcpy(buffer + used, name, len + 1);
            used += (int)len + 1;
        }
    }
    buffer[used] = '\0';
    if (used == 0) {
        buffer[1] = '\0';
    }
    return used;
}

/* A null key deletes the section, a null value the key. */
int WritePrivateProfileString(const char *section, const char *key, const char *value,
                              const char *path) {
    char line[LINE_SIZE], name[LINE_SIZE], text[LINE_SIZE];
    const char *old;
    int first, at, end;
    if (section == NULL) {
        return 0;
    }
    read_lines(path, &lines);
    first = find_section(&lines, section);
    if (key == NULL) {
        if (first >= 0) {
            remove_lines(&lines, first - 1, section_end(&lines, first) - first + 1);
        }
        return write_lines(path, &lines);
    }
    trimmed(key, strlen(key), name, sizeof name);
    at = first >= 0 ? find_key(&lines, first, name, &old) : -1;
    if (value == NULL) {
        if (at >= 0) {
            remove_lines(&lines, at, 1);
        }
        return write_lines(path, &lines);
    }
    trimmed(value, strlen(value), text, sizeof text);
    snprintf(line, sizeof line, "%s=%s", name, text);
    if (at >= 0) {
        snprintf(lines.text[at], LINE_SIZE, "%s", line);
    }
    else if (first >= 0) {
        /* After the section's last line that is not blank. */
        for (end = section_end(&lines, first); end > first && lines.text[end - 1][0] == '\0'; end--) {
        }
        if (!insert_line(&lines, end, line)) {
            return 0;
        }
    }
    else {
        snprintf(text, sizeof text, "[%s]", section);
        if (!insert_line(&lines, lines.count, text) || !insert_line(&lines, lines.count, line)) {
            return 0;
        }
    }
    return write_lines(path, &lines);
}
