// Stand-in for the native HBI analytics engine (libhbi-wrapper-native) that 001_dorrania/src/CppBridge.cs binds.
// One engine per process with a sticky last error (HbiError numbers), a user id kept in
// <HBI_DATA_DIR>/user_id, a new session id per Initialize, and every sent event appended as a JSON
// line to HBI_OUTBOX. Settings are read at Initialize; defaults as Stubs.Settings (H_DATA_DIR, else
// LocalApplicationData/H, i.e. $XDG_DATA_HOME or $HOME/.local/share).
#define _GNU_SOURCE
#include <errno.h>
#include <locale.h>
#include <pthread.h>
#include <pwd.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

enum { ERR_NONE, ERR_NULL_INSTANCE, ERR_UNINITIALIZED, ERR_BUSY, ERR_NO_LOGGING_ACTIVE, ERR_PARAMS_EMPTY };
enum { LOG_IDLE, LOG_BEGUN, LOG_ENDED };

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int initialized, instances, last_error, log_state, param_count, dev_mode;
static char *project, *sku, *outbox;
static char user_id[37], session_id[37];
static char *params; // the pushed params as JSON members, without braces
static size_t params_len, params_cap;

static void fail(int err) { last_error = err; }

static char *copy(const char *s) { char *r = malloc(strlen(s) + 1); strcpy(r, s); return r; }

static void append(const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    int n = vsnprintf(NULL, 0, fmt, ap);
    va_end(ap);
    if (params_len + n + 1 > params_cap)
    {
        params_cap = (params_len + n + 1) * 2;
        params = realloc(params, params_cap);
    }
    va_start(ap, fmt);
    vsnprintf(params + params_len, n + 1, fmt, ap);
    va_end(ap);
    params_len += n;
}

static void append_string(const char *s)
{
    append("\"");
    for (const unsigned char *p = (const unsigned char *)(s ? s : ""); *p; p++)
    {
        if (*p == '"' || *p == '\\') append("\\%c", *p);
        else if (*p < 0x20) append("\\u%04x", *p);
        else append("%c", *p);
    }
    append("\"");
}

static void make_guid(char *out)
{
    unsigned char b[16];
    FILE *f = fopen("/dev/urandom", "rb");
    if (!f || fread(b, 1, 16, f) != 16)
    {
        srand((unsigned)time(NULL) ^ (unsigned)getpid());
        for (int i = 0; i < 16; i++) b[i] = (unsigned char)rand();
    }
    if (f) fclose(f);
    b[6] = (b[6] & 0x0f) | 0x40;
    b[8] = (b[8] & 0x3f) | 0x80;
    sprintf(out, "%02x%02x%02x%02x-%02x%02x-%02x%02x-%02x%02x-%02x%02x%02x%02x%02x%02x",
        b[0], b[1], b[2], b[3], b[4], b[5], b[6], b[7], b[8], b[9], b[10], b[11], b[12], b[13], b[14], b[15]);
}

/// The setting <name>, else <data dir>/<rest>; the result is malloced.
static char *setting(const char *name, const char *rest)
{
    const char *v = getenv(name);
    if (v && *v) return copy(v);
    char base[4096];
    const char *data = getenv("H_DATA_DIR");
    if (data && *data) snprintf(base, sizeof base, "%s", data);
    else
    {
        const char *xdg = getenv("XDG_DATA_HOME");
        const char *home = getenv("HOME");
        if (!home || !*home) { struct passwd *pw = getpwuid(getuid()); home = pw ? pw->pw_dir : "/tmp"; }
        if (xdg && xdg[0] == '/') snprintf(base, sizeof base, "%s/H", xdg);
        else snprintf(base, sizeof base, "%s/.local/share/H", home);
    }
    char *r = malloc(strlen(base) + strlen(rest) + 2);
    sprintf(r, "%s/%s", base, rest);
    return r;
}

static void make_dirs(const char *path) // every folder of path, up to its last '/'
{
    char *p = copy(path);
    for (char *s = strchr(p + 1, '/'); s; s = strchr(s + 1, '/'))
    {
        *s = '\0';
        mkdir(p, 0755);
        *s = '/';
    }
    free(p);
}

static void load_user_id(void)
{
    char *dir = setting("HBI_DATA_DIR", "hbi");
    char *file = malloc(strlen(dir) + 10);
    sprintf(file, "%s/user_id", dir);
    FILE *f = fopen(file, "r");
    char buf[64] = "";
    if (f)
    {
        if (!fgets(buf, sizeof buf, f)) buf[0] = '\0';
        fclose(f);
    }
    buf[strcspn(buf, "\r\n")] = '\0';
    if (strlen(buf) == 36) strcpy(user_id, buf);
    else
    {
        make_guid(user_id);
        make_dirs(file);
        f = fopen(file, "w");
        if (f) { fprintf(f, "%s\n", user_id); fclose(f); }
    }
    free(file);
    free(dir);
}

void HBI_Initialize(const char *proj, const char *s, int isDevMode)
{
    pthread_mutex_lock(&lock);
    instances++; // each Analytics object calls Shutdown once when finalized
    log_state = LOG_IDLE;
    if (!proj || !*proj || !s || !*s)
    {
        initialized = 0;
        fail(ERR_UNINITIALIZED);
    }
    else
    {
        free(project); free(sku); free(outbox);
        project = copy(proj);
        sku = copy(s);
        dev_mode = isDevMode != 0;
        outbox = setting("HBI_OUTBOX", "hbi/outbox.jsonl");
        load_user_id();
        make_guid(session_id);
        initialized = 1;
    }
    pthread_mutex_unlock(&lock);
}

static char *read_id(const char *id)
{
    pthread_mutex_lock(&lock);
    char *r = NULL;
    if (!initialized) fail(ERR_UNINITIALIZED);
    else r = copy(id); // fresh copy: the marshaller frees it
    pthread_mutex_unlock(&lock);
    return r;
}

char *HBI_UserId(void) { return read_id(user_id); }

char *HBI_SessionId(void) { return read_id(session_id); }

int HBI_Initialized(void)
{
    pthread_mutex_lock(&lock);
    int r = initialized;
    pthread_mutex_unlock(&lock);
    return r;
}

int HBI_LastError(void)
{
    pthread_mutex_lock(&lock);
    int r = last_error;
    pthread_mutex_unlock(&lock);
    return r;
}

void HBI_ClearLastError(void)
{
    pthread_mutex_lock(&lock);
    last_error = ERR_NONE;
    pthread_mutex_unlock(&lock);
}

void HBI_BeginLog(void)
{
    pthread_mutex_lock(&lock);
    if (!initialized) fail(ERR_UNINITIALIZED);
    else if (log_state == LOG_BEGUN) fail(ERR_BUSY);
    else
    {
        log_state = LOG_BEGUN;
        param_count = 0;
        params_len = 0;
        append("");
    }
    pthread_mutex_unlock(&lock);
}

/// Locks; returns 1 (still locked) when a push may go ahead, else records the error and unlocks.
static int begin_push(const char *key)
{
    pthread_mutex_lock(&lock);
    if (!initialized) fail(ERR_UNINITIALIZED);
    else if (log_state != LOG_BEGUN) fail(ERR_NO_LOGGING_ACTIVE);
    else
    {
        append(param_count++ ? "," : "");
        append_string(key);
        append(":");
        return 1;
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

void HBI_PushBoolParam(const char *key, int val)
{
    if (begin_push(key)) { append(val ? "true" : "false"); pthread_mutex_unlock(&lock); }
}

void HBI_PushIntParam(const char *key, int val)
{
    if (begin_push(key)) { append("%d", val); pthread_mutex_unlock(&lock); }
}

void HBI_PushLongParam(const char *key, long long val)
{
    if (begin_push(key)) { append("%lld", val); pthread_mutex_unlock(&lock); }
}

void HBI_PushFloatParam(const char *key, double val)
{
    if (!begin_push(key)) return;
    char buf[40];
    locale_t c = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0), old = uselocale(c); // a '.' point
    snprintf(buf, sizeof buf, "%.15g", val);
    if (strtod(buf, NULL) != val) snprintf(buf, sizeof buf, "%.17g", val); // shortest that reads back
    uselocale(old);
    freelocale(c);
    if (strspn(buf, "-0123456789") == strlen(buf)) strcat(buf, ".0"); // stays a floating number
    append("%s", strpbrk(buf, "ni") ? "null" : buf); // nan and inf are not JSON
    pthread_mutex_unlock(&lock);
}

void HBI_PushStringParam(const char *key, const char *val)
{
    if (begin_push(key)) { append_string(val); pthread_mutex_unlock(&lock); }
}

void HBI_EndLog(void)
{
    pthread_mutex_lock(&lock);
    if (!initialized) fail(ERR_UNINITIALIZED);
    else if (log_state != LOG_BEGUN) fail(ERR_NO_LOGGING_ACTIVE);
    else if (param_count == 0)
    {
        log_state = LOG_IDLE; // an empty log is dropped
        fail(ERR_PARAMS_EMPTY);
    }
    else log_state = LOG_ENDED;
    pthread_mutex_unlock(&lock);
}

static void send_log(int monetize, long long cents)
{
    pthread_mutex_lock(&lock);
    if (!initialized) fail(ERR_UNINITIALIZED);
    else if (log_state != LOG_ENDED) fail(ERR_NO_LOGGING_ACTIVE);
    else
    {
        log_state = LOG_IDLE;
        make_dirs(outbox);
        FILE *f = fopen(outbox, "a");
        if (f)
        {
            char *members = copy(params);
            params_len = 0;
            append("{\"project\":");
            append_string(project);
            append(",\"sku\":");
            append_string(sku);
            append(",\"dev\":%s,\"user_id\":\"%s\",\"session_id\":\"%s\",\"params\":{%s}",
                dev_mode ? "true" : "false", user_id, session_id, members);
            if (monetize) append(",\"cents\":%lld", cents);
            fprintf(f, "%s}\n", params);
            fclose(f);
            free(members);
        }
        else fprintf(stderr, "[hbi-wrapper-native] cannot write %s: %s\n", outbox, strerror(errno));
    }
    pthread_mutex_unlock(&lock);
}

void HBI_SendLog(void) { send_log(0, 0); }

void HBI_SendMonetizeLog(long long cents) { send_log(1, cents); }

void HBI_Shutdown(void)
{
    pthread_mutex_lock(&lock);
    if (instances > 0 && --instances == 0)
    {
        initialized = 0;
        log_state = LOG_IDLE;
    }
    pthread_mutex_unlock(&lock);
}
