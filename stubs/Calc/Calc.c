/*
 * Calc.c - this file is a stand-in replacement of the native Calc.dll that
 * CardModal calls, written from its callers (the DllImports in
 * src/BritezaDataTable.cs and CalculateExpress/_CalculateExpress in
 * src/BritezaDataTable.BatchDeleteReleaseCopyAndCalculation.cs); the
 * original source is not available.
 *
 * Build: gcc -shared -fPIC -O2 -o libCalc.so Calc.c   (Mono maps "Calc.dll" to it)
 *
 * Each handle owns its own value table (handles may nest). Names are matched
 * byte-exactly and case-sensitively, as the caller passed them (UTF-8 under
 * Mono on Linux); adding a name again overwrites its value. Exp_CalExp
 * evaluates a JS-style arithmetic expression:
 *   expr    := term (('+' | '-') term)*
 *   term    := unary (('*' | '/' | '%') unary)*
 *   unary   := ('-' | '+') unary | primary
 *   primary := number | name | '(' expr ')'
 * number: 12, 1.5, .5, 1e-3. name: a run of [A-Za-z0-9_$.] and bytes >= 0x80
 * (e.g. UTF-8 Chinese) not starting with a digit or '.', which may also
 * contain [...] groups (any bytes up to the next ']'). Spaces, tabs, newlines are
 * skipped. Any error - syntax, unknown name, division or % by zero, a result
 * that is not finite - gives 0.0, which the caller reads as "no result".
 * flag and slave are accepted but unused: the callers always pass 1 and "".
 */
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <locale.h>

typedef struct { char *name; size_t len; double value; } Var;
typedef struct { Var *vars; size_t n, cap; } Exp;

void *Exp_Create(void)
{
    return calloc(1, sizeof(Exp));
}

void Exp_Init(void *exp)
{
    Exp *e = (Exp *)exp;
    size_t i;
    if (!e) return;
    for (i = 0; i < e->n; i++) free(e->vars[i].name);
    e->n = 0;
}

void Exp_Release(void *exp)
{
    Exp *e = (Exp *)exp;
    if (!e) return;
    Exp_Init(e);
    free(e->vars);
    free(e);
}

static Var *find(const Exp *e, const char *name, size_t len)
{
    size_t i;
    for (i = 0; i < e->n; i++)
        if (e->vars[i].len == len && memcmp(e->vars[i].name, name, len) == 0)
            return &e->vars[i];
    return NULL;
}

void Exp_AddValueTable(void *exp, unsigned char flag, const char *name,
                       const char *slave, double value)
{
    Exp *e = (Exp *)exp;
    size_t len;
    Var *v;
    (void)flag; (void)slave;
    if (!e || !name) return;
    len = strlen(name);
    if ((v = find(e, name, len)) != NULL) { v->value = value; return; }
    if (e->n == e->cap) {
        size_t cap = e->cap ? e->cap * 2 : 16;
        Var *nv = (Var *)realloc(e->vars, cap * sizeof(Var));
        if (!nv) return;
        e->vars = nv;
        e->cap = cap;
    }
    v = &e->vars[e->n];
    if (!(v->name = (char *)malloc(len + 1))) return;
    memcpy(v->name, name, len + 1);
    v->len = len;
    v->value = value;
    e->n++;
}

/* ---- evaluator ---- */

typedef struct { const Exp *e; const unsigned char *p; int err; int depth; } Parser;

static int is_digit(int c) { return c >= '0' && c <= '9'; }
static int is_name_start(int c)
{
    return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '_' || c == '$'
        || c == '[' || c >= 0x80;
}
static int is_name_char(int c) { return is_name_start(c) || is_digit(c) || c == '.'; }

static void skip_ws(Parser *ps)
{
    while (*ps->p == ' ' || *ps->p == '\t' || *ps->p == '\r' || *ps->p == '\n') ps->p++;
}

static double expr(Parser *ps);

/* x % y as in JS (sign of x), exact; local so that libm is not needed. y != 0. */
static double mod(double x, double y)
{
    double ax = fabs(x), ay = fabs(y), t = ay;
    if (!isfinite(x) || isnan(y)) return NAN;
    if (isinf(y)) return x;
    while (t <= ax / 2) t *= 2;           /* largest ay * 2^k <= ax */
    for (; t >= ay; t /= 2)
        if (ax >= t) ax -= t;             /* t <= ax < 2t: exact */
    return x < 0 ? -ax : ax;
}

static double number(Parser *ps)
{
    const unsigned char *s = ps->p, *q = s;
    const char *dp = localeconv()->decimal_point; /* strtod follows the C locale */
    char buf[128];
    size_t i, k = 0, dplen = strlen(dp);
    while (is_digit(*q)) q++;
    if (*q == '.') { q++; while (is_digit(*q)) q++; }
    if (*q == 'e' || *q == 'E') {
        const unsigned char *x = q + 1;
        if (*x == '+' || *x == '-') x++;
        if (!is_digit(*x)) { ps->err = 1; return 0; }
        while (is_digit(*x)) x++;
        q = x;
    }
    if (is_name_char(*q)) { ps->err = 1; return 0; } /* e.g. 2x, 1.2.3 */
    for (i = 0; s + i < q; i++) {
        if (k + dplen + 1 >= sizeof buf) { ps->err = 1; return 0; }
        if (s[i] == '.') { memcpy(buf + k, dp, dplen); k += dplen; }
        else buf[k++] = (char)s[i];
    }
    buf[k] = '\0';
    ps->p = q;
    return strtod(buf, NULL);
}

static double name(Parser *ps)
{
    const unsigned char *s = ps->p;
    Var *v;
    while (is_name_char(*ps->p)) {
        if (*ps->p == '[') {
            while (*ps->p && *ps->p != ']') ps->p++;
            if (!*ps->p) { ps->err = 1; return 0; }
        }
        ps->p++;
    }
    v = find(ps->e, (const char *)s, (size_t)(ps->p - s));
    if (!v) { ps->err = 1; return 0; }
    return v->value;
}

static double unary(Parser *ps)
{
    double r;
    int c;
    if (ps->err || ++ps->depth > 200) { ps->err = 1; return 0; }
    skip_ws(ps);
    c = *ps->p;
    if (c == '-' || c == '+') { ps->p++; r = unary(ps); r = c == '-' ? -r : r; }
    else if (c == '(') {
        ps->p++;
        r = expr(ps);
        skip_ws(ps);
        if (*ps->p == ')') ps->p++; else ps->err = 1;
    }
    else if (is_digit(c) || (c == '.' && is_digit(ps->p[1]))) r = number(ps);
    else if (is_name_start(c)) r = name(ps);
    else { ps->err = 1; r = 0; }
    ps->depth--;
    return r;
}

static double term(Parser *ps)
{
    double r = unary(ps), b;
    for (;;) {
        int op;
        skip_ws(ps);
        op = *ps->p;
        if (ps->err || (op != '*' && op != '/' && op != '%')) return r;
        ps->p++;
        b = unary(ps);
        if (op == '*') r *= b;
        else if (b == 0) ps->err = 1;
        else r = op == '/' ? r / b : mod(r, b);
    }
}

static double expr(Parser *ps)
{
    double r = term(ps), b;
    for (;;) {
        int op;
        skip_ws(ps);
        op = *ps->p;
        if (ps->err || (op != '+' && op != '-')) return r;
        ps->p++;
        b = term(ps);
        r = op == '+' ? r + b : r - b;
    }
}

double Exp_CalExp(void *exp, const char *expression)
{
    Parser ps;
    double r;
    if (!exp || !expression) return 0.0;
    ps.e = (const Exp *)exp;
    ps.p = (const unsigned char *)expression;
    ps.err = 0;
    ps.depth = 0;
    r = expr(&ps);
    skip_ws(&ps);
    if (ps.err || *ps.p || !isfinite(r) || r == 0) return 0.0; /* also turns -0 into 0 */
    return r;
}
