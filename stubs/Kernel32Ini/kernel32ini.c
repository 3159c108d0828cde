/* Stand-in for the Windows kernel32 profile functions GetPrivateProfileString and
   WritePrivateProfileString, which the code calls by P/Invoke as DllImport("kernel32").
   Kernel32Ini.targets builds this file with gcc into libkernel32.so next to the assemblies,
   where Mono's loader finds it. Section and key names match without case, a value loses the
   blanks around it and one pair of enclosing quotes, lists are double-zero-terminated, and the
   return value is the number of characters copied. Files are read and written byte for byte
   (Mono passes the strings as UTF-8); a backslash in a file name is taken as '/'. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

enum { BLANK, COMMENT, SECTION, KEY };
typedef struct { char *data; long len; } text;
typedef struct { long start, next; int kind; const char *name, *val; long nlen, vlen; } line;

static FILE *open_file(const char *file, const char *mode)
{
    char *path = strdup(file), *c;
    for (c = path; *c; c++)
        if (*c == '\\') *c = '/';
    FILE *f = fopen(path, mode);
    free(path);
    return f;
}

static void load(const char *file, text *t)
{
    FILE *f = open_file(file, "rb");
    t->data = NULL;
    t->len = 0;
    if (!f) return;
    fseek(f, 0, SEEK_END);
    t->len = ftell(f);
    fseek(f, 0, SEEK_SET);
    t->data = malloc(t->len + 1);
    t->len = (long)fread(t->data, 1, t->len, f);
    t->data[t->len] = 0;
    fclose(f);
}

static void trim(const char **b, const char **e)
{
    while (*b < *e && isspace((unsigned char)**b)) (*b)++;
    while (*e > *b && isspace((unsigned char)(*e)[-1])) (*e)--;
}

/* Reads the line starting at pos; 0 at the end of the text. */
static int next_line(const text *t, long pos, line *l)
{
    const char *s = t->data + pos, *e, *q;
    if (pos >= t->len) return 0;
    e = memchr(s, '\n', t->len - pos);
    l->start = pos;
    l->next = e ? e - t->data + 1 : t->len;
    if (!e) e = t->data + t->len;
    trim(&s, &e);
    l->kind = s == e ? BLANK : *s == ';' ? COMMENT : *s == '[' ? SECTION : KEY;
    if (l->kind == SECTION) {
        s++;
        if ((q = memchr(s, ']', e - s))) e = q;
    } else if (l->kind == KEY) {
        q = memchr(s, '=', e - s);
        l->val = q ? q + 1 : e;
        trim(&l->val, &e);
        l->vlen = e - l->val;
        e = q ? q : e;
    }
    trim(&s, &e);
    l->name = s;
    l->nlen = e - s;
    return 1;
}

static int same(const line *l, const char *name)
{
    return (long)strlen(name) == l->nlen && strncasecmp(l->name, name, l->nlen) == 0;
}

static unsigned copy_value(char *buf, unsigned size, const char *s, unsigned n)
{
    if (n >= size) {
        n = size - 1;
        while (n > 0 && ((unsigned char)s[n] & 0xC0) == 0x80) n--;
    }
    memcpy(buf, s, n);
    buf[n] = 0;
    return n;
}

unsigned GetPrivateProfileString(const char *app, const char *key, const char *def,
                                 char *buf, unsigned size, const char *file)
{
    text t;
    line l;
    long pos = 0;
    unsigned n = 0, cut;
    int in = 0, full = 0;
    if (!buf || !size) return 0;
    load(file, &t);
    if (!app || !key) {
        /* Section names (app NULL) or the key names of one section, each ended by a zero,
           then one more zero; a list too long ends cut with two zeros and gives size - 2. */
        if (size < 2) { buf[0] = 0; free(t.data); return 0; }
        for (; next_line(&t, pos, &l); pos = l.next) {
            if (l.kind == SECTION) in = app && same(&l, app);
            if (full || (app ? !in || l.kind != KEY : l.kind != SECTION)) continue;
            if (n + l.nlen + 1 < size) {
                memcpy(buf + n, l.name, l.nlen);
                n += l.nlen;
                buf[n++] = 0;
            } else {
                cut = size - 2 - n;
                memcpy(buf + n, l.name, cut);
                buf[size - 2] = buf[size - 1] = 0;
                n = size - 2;
                full = 1;
            }
        }
        if (!full) buf[n] = 0;
        free(t.data);
        return n;
    }
    for (; next_line(&t, pos, &l); pos = l.next) {
        if (l.kind == SECTION) in = same(&l, app);
        else if (in && l.kind == KEY && same(&l, key)) {
            if (l.vlen >= 2 && (l.val[0] == '"' || l.val[0] == '\'') && l.val[l.vlen - 1] == l.val[0]) {
                l.val++;
                l.vlen -= 2;
            }
            n = copy_value(buf, size, l.val, (unsigned)l.vlen);
            free(t.data);
            return n;
        }
    }
    free(t.data);
    if (!def) def = "";
    n = (unsigned)strlen(def);
    while (n > 0 && def[n - 1] == ' ') n--;
    return copy_value(buf, size, def, n);
}

/* BOOL on Windows; declared long here as the callers' DllImport declares it. A NULL key
   deletes the section, a NULL value deletes the key; a missing section or key is added
   (the file is made if it does not exist). New lines use the line ends of the file. */
long WritePrivateProfileString(const char *app, const char *key, const char *val, const char *file)
{
    text t;
    line l;
    long pos = 0, from = -1, to = -1, sect_end = -1;
    int in = 0, found = 0;
    const char *nl, *p;
    FILE *f;
    if (!app) return 0;
    load(file, &t);
    for (; next_line(&t, pos, &l); pos = l.next) {
        if (l.kind == SECTION) {
            if (in) break;
            in = same(&l, app);
            if (in) { sect_end = l.next; from = l.start; }
        } else if (in) {
            if (l.kind != BLANK) sect_end = l.next;
            if (key && !found && l.kind == KEY && same(&l, key)) {
                found = 1;
                from = l.start;
                to = l.next;
            }
        }
    }
    if (!key && in) to = pos;              /* the whole section */
    else if (!found) from = to = in ? sect_end : t.len;
    if (!(key && val) && from == to) { free(t.data); return 1; }
    p = t.len ? memchr(t.data, '\n', t.len) : NULL;
    nl = p && (p == t.data || p[-1] != '\r') ? "\n" : "\r\n";
    if (!(f = open_file(file, "wb"))) { free(t.data); return 0; }
    fwrite(t.data, 1, from, f);
    if (key && val) {
        if (from > 0 && t.data[from - 1] != '\n') fputs(nl, f);
        if (!in) fprintf(f, "[%s]%s", app, nl);
        fprintf(f, "%s=%s%s", key, val, nl);
    }
    fwrite(t.data + to, 1, t.len - to, f);
    free(t.data);
    return fclose(f) == 0;
}
