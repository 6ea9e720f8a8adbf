/* Stands in for three pieces of outside code at once:
   - the host program's protocol DLL: SendPackage/GetPackage (IEC 61107 text requests "O", "R", "W", "F", "C"),
     SendBroadCast, SendToDlms (DLMS requests), GetSetting/SetSetting, GetErrorDescription, SetCommunications;
   - its communications DLL: GetErrorDescription, SendSimpleCommandWithoutAnswer;
   - the meter behind them, which answers from the meter data file: $METER_STUB_DATA, else meter.txt next to
     this library (format at the top of stubs/meter.txt). What the driver writes is kept in memory for the
     life of the process; the file itself is not changed. Nothing is answered from code.
   The driver loads this one library both as protocol (SetProtocol) and as communications (SetCommunications).
   Requests and answers are plain 8-bit text (char*); DLMS values travel as A-XDR bytes (hex in the request,
   raw in the DLMSClasses record, see Protocol.Dlms.cs for the record layout).
   The meter's clock is one date and time behind all its forms (see "the meter's clock" below). */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

enum { E_NOCOMM = 100, E_NOANSWER = 101, E_NOSESSION = 102, E_REQUEST = 103, E_TOOLONG = 104,
	D_DENIED = 3, D_UNDEFINED = 4, D_TYPE = 11, D_OTHER = 250 };

/* one line of the data file: IEC value "(a)(b)", alias "=>KEY", DLMS value as A-XDR, or method effects */
typedef struct { char *key; char *val; unsigned char *ax; int axn; } Entry;
static Entry *tab;
static int ntab, ctab, loaded;
static int flags, grpbuf = 256, answer_len = 128, corr_limit = -1;
static char ident_msg[256];
static int comm, iec_ses, dlms_ses, pend;
static char ans[65536];

typedef struct { unsigned char *p; int n, cap; } Buf;
static void put(Buf *b, int c)
{
	if (b->n == b->cap) { b->cap = b->cap ? 2 * b->cap : 64; b->p = realloc(b->p, b->cap); }
	b->p[b->n++] = (unsigned char)c;
}
static void putn(Buf *b, uint64_t v, int bytes) { while (bytes--) put(b, (int)(v >> (8 * bytes)) & 0xFF); }
static void putlen(Buf *b, int n)
{
	if (n < 0x80) put(b, n);
	else if (n < 0x100) { put(b, 0x81); put(b, n); }
	else { put(b, 0x82); putn(b, n, 2); }
}

static Entry *find(const char *key)
{
	for (int i = 0; i < ntab; i++)
		if (!strcmp(tab[i].key, key)) return &tab[i];
	return NULL;
}
static Entry *add(const char *key)
{
	Entry *e = find(key);
	if (e) return e;
	if (ntab == ctab) { ctab = ctab ? 2 * ctab : 64; tab = realloc(tab, ctab * sizeof *tab); }
	e = &tab[ntab++];
	memset(e, 0, sizeof *e);
	e->key = strdup(key);
	return e;
}
static void setval(Entry *e, const char *v) { free(e->val); e->val = strdup(v); }
static Entry *resolve(Entry *e) { return e && e->val && !strncmp(e->val, "=>", 2) ? find(e->val + 2) : e; }
static char *trim(char *s)
{
	while (isspace((unsigned char)*s)) s++;
	char *e = s + strlen(s);
	while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
	return s;
}
static const char *skipsp(const char *s) { while (*s == ' ' || *s == '\t') s++; return s; }
static int hexv(int c) { return isdigit(c) ? c - '0' : isxdigit(c) ? (tolower(c) - 'a' + 10) : -1; }

/* "a.b.c.d.e.f", "a,b,c,d,e,f", "0, 0, 96, 1, 0, 255" -> "a.b.c.d.e.f" */
static int norm_obis(const char *s, char *out)
{
	long v[6];
	int k = 0;
	while (*s && k < 6) {
		if (isdigit((unsigned char)*s)) v[k++] = strtol(s, (char **)&s, 10);
		else s++;
	}
	if (k < 6) return 0;
	sprintf(out, "%ld.%ld.%ld.%ld.%ld.%ld", v[0], v[1], v[2], v[3], v[4], v[5]);
	return 1;
}

/* ---- typed value text -> A-XDR ---- */
static const char *pval(const char *s, Buf *b, int *ok);
static const char *plist(const char *s, Buf *b, int *ok, int tag, char close)
{
	Buf in = { 0 };
	int cnt = 0;
	s = skipsp(s);
	if (*s != close)
		for (;;) {
			s = skipsp(pval(s, &in, ok));
			if (!*ok) break;
			cnt++;
			if (*s != ',') break;
			s++;
		}
	if (*s != close) *ok = 0; else s++;
	put(b, tag);
	putlen(b, cnt);
	for (int i = 0; i < in.n; i++) put(b, in.p[i]);
	free(in.p);
	return s;
}
static const char *ptext(const char *s, Buf *t)
{
	if (*s == '"') {
		for (s++; *s && *s != '"'; s++) put(t, *s);
		return *s ? s + 1 : s;
	}
	const char *e = s;
	while (*e && !strchr(",]}", *e)) e++;
	const char *end = e;
	while (end > s && end[-1] == ' ') end--;
	while (s < end) put(t, *s++);
	return e;
}
static const char *pval(const char *s, Buf *b, int *ok)
{
	static const struct { const char *n; int tag, bytes; } ints[] = {
		{ "bool", 3, 1 }, { "i8", 15, 1 }, { "i16", 16, 2 }, { "i32", 5, 4 }, { "i64", 20, 8 }, { "u8", 17, 1 },
		{ "u16", 18, 2 }, { "u32", 6, 4 }, { "u64", 21, 8 }, { "enum", 22, 1 } };
	char t[8], *e;
	s = skipsp(s);
	if (*s == '[') return plist(s + 1, b, ok, 1, ']');
	if (*s == '{') return plist(s + 1, b, ok, 2, '}');
	if (!strncmp(s, "null", 4)) { put(b, 0); return s + 4; }
	const char *c = strchr(s, ':');
	if (!c || c - s >= (int)sizeof t) { *ok = 0; return s; }
	memcpy(t, s, c - s);
	t[c - s] = 0;
	s = c + 1;
	for (unsigned i = 0; i < sizeof ints / sizeof ints[0]; i++)
		if (!strcmp(t, ints[i].n)) {
			long long v = strtoll(s, &e, 0);
			if (e == s) *ok = 0;
			put(b, ints[i].tag);
			putn(b, (uint64_t)v, ints[i].bytes);
			return e;
		}
	if (!strcmp(t, "f32") || !strcmp(t, "f64")) {
		double d = strtod(s, &e);
		float f = (float)d;
		uint64_t u = 0;
		if (t[1] == '3') { memcpy(&u, &f, 4); put(b, 23); putn(b, u, 4); }
		else { memcpy(&u, &d, 8); put(b, 24); putn(b, u, 8); }
		return e;
	}
	if (!strcmp(t, "dt")) {
		int Y, M, D, h, m, sec, n = 0;
		if (sscanf(s, "%d-%d-%d %d:%d:%d%n", &Y, &M, &D, &h, &m, &sec, &n) < 6) { *ok = 0; return s; }
		static const int k[] = { 0, 3, 2, 5, 0, 3, 5, 1, 4, 6, 2, 4 };
		int y = Y - (M < 3), dow = (y + y / 4 - y / 100 + y / 400 + k[(M - 1) % 12] + D) % 7;
		put(b, 9); put(b, 12); putn(b, Y, 2); put(b, M); put(b, D); put(b, dow ? dow : 7);
		put(b, h); put(b, m); put(b, sec); put(b, 0); put(b, 0x80); put(b, 0); put(b, 0);
		return s + n;
	}
	Buf x = { 0 };
	int tag = !strcmp(t, "str") ? 10 : !strcmp(t, "utf8") ? 12 : !strcmp(t, "oct") ? 9 : -1;
	if (tag < 0) { *ok = 0; return s; }
	if (tag == 9 && *s != '"')
		for (; hexv((unsigned char)s[0]) >= 0 && hexv((unsigned char)s[1]) >= 0; s += 2)
			put(&x, hexv((unsigned char)s[0]) * 16 + hexv((unsigned char)s[1]));
	else
		s = ptext(s, &x);
	put(b, tag);
	putlen(b, x.n);
	for (int i = 0; i < x.n; i++) put(b, x.p[i]);
	free(x.p);
	return s;
}

/* ---- A-XDR walking ---- */
static int axlen(const unsigned char *p, int *hdr)
{
	if (p[0] < 0x80) { *hdr = 1; return p[0]; }
	int k = p[0] & 0x7F, v = 0;
	for (int i = 0; i < k; i++) v = v << 8 | p[1 + i];
	*hdr = 1 + k;
	return v;
}
static int axskip(const unsigned char *p)
{
	int h, n, o;
	switch (p[0]) {
	case 1: case 2:
		n = axlen(p + 1, &h);
		for (o = 1 + h; n-- > 0;) o += axskip(p + o);
		return o;
	case 4: n = axlen(p + 1, &h); return 1 + h + (n + 7) / 8;
	case 9: case 10: case 12: n = axlen(p + 1, &h); return 1 + h + n;
	case 3: case 13: case 15: case 17: case 22: return 2;
	case 16: case 18: return 3;
	case 5: case 6: case 23: case 27: return 5;
	case 20: case 21: case 24: return 9;
	case 25: return 13;
	case 26: return 6;
	}
	return 1;
}
static int axint(const unsigned char *p, int64_t *v)
{
	int n = 0, sign = 0;
	switch (p[0]) {
	case 3: case 17: case 22: n = 1; break;
	case 15: n = 1; sign = 1; break;
	case 18: n = 2; break;
	case 16: n = 2; sign = 1; break;
	case 6: n = 4; break;
	case 5: n = 4; sign = 1; break;
	case 21: n = 8; break;
	case 20: n = 8; sign = 1; break;
	default: return 0;
	}
	uint64_t u = 0;
	for (int i = 1; i <= n; i++) u = u << 8 | p[i];
	if (sign && n < 8 && (u >> (8 * n - 1)) & 1) u |= ~0ULL << (8 * n);
	*v = (int64_t)u;
	return 1;
}
/* date-time octet string (12 bytes) -> YYYYMMDDhhmmss, or -1 */
static int64_t axstamp(const unsigned char *p)
{
	if (p[0] != 9 || p[1] != 12) return -1;
	const unsigned char *d = p + 2;
	return (((((int64_t)(d[0] << 8 | d[1]) * 100 + d[2]) * 100 + d[3]) * 100 + d[5]) * 100 + d[6]) * 100 + d[7];
}
/* selective access on an array: entries from..to (E, 1-based, to 0 = last) or rows whose first column
   (date-time) lies in from..to (R, YYYYMMDDhhmmss); columns 1..ncols of each row (0 = all) */
static int select_rows(const unsigned char *v, Buf *out, char mode, int64_t from, int64_t to, int ncols)
{
	int h, n, o, cnt = 0;
	Buf rows = { 0 };
	if (v[0] != 1) return D_TYPE;
	n = axlen(v + 1, &h);
	o = 1 + h;
	for (int i = 1; i <= n; i++) {
		const unsigned char *r = v + o;
		int len = axskip(r);
		o += len;
		int64_t st = r[0] == 2 ? axstamp(r + 2) : -1;
		if (mode == 'E' ? (i < from || (to > 0 && i > to)) : (st < from || st > to))
			continue;
		if (r[0] == 2 && ncols > 0) {
			int rh, rn = axlen(r + 1, &rh), ro = 1 + rh, k = rn < ncols ? rn : ncols;
			put(&rows, 2);
			putlen(&rows, k);
			for (int c = 0; c < k; c++) {
				int cl = axskip(r + ro);
				for (int j = 0; j < cl; j++) put(&rows, r[ro + j]);
				ro += cl;
			}
		} else
			for (int j = 0; j < len; j++) put(&rows, r[j]);
		cnt++;
	}
	put(out, 1);
	putlen(out, cnt);
	for (int j = 0; j < rows.n; j++) put(out, rows.p[j]);
	free(rows.p);
	return 0;
}

/* ---- the meter's clock ----
   TIME_() "hh:mm:ss", DATE_() "w.dd.mm.yy" (w 0 = Sunday), WATCH() "hh:mm:ss,w,dd.mm.yy" and the DLMS clock
   attribute OBIS/8/2 (date-time) are forms of one clock: writing one rewrites the others the data file has (at
   load the DLMS clock wins, then WATCH(), then DATE_() and TIME_()). A write of CTIME(hh:mm:ss) and the "+=" effect
   of a DLMS method (shift by the parameter, in seconds) are corrections: a move of more than !CorrectionLimit
   seconds is refused (IEC: ERR03, DLMS: read-write-denied). The clock does not run by itself. */
static time_t clk;
static int has_clk;
static int is_clock(const char *key)
{
	size_t n = strlen(key);
	return !strcmp(key, "TIME_()") || !strcmp(key, "DATE_()") || !strcmp(key, "WATCH()") || (n > 4 && !strcmp(key + n - 4, "/8/2"));
}
/* the 12 date-time bytes of a DLMS value, or NULL */
static unsigned char *dt_bytes(Entry *e)
{
	if (!e->ax) return NULL;
	if (e->ax[0] == 9 && e->axn == 14 && e->ax[1] == 12) return e->ax + 2;
	if (e->ax[0] == 25 && e->axn == 13) return e->ax + 1;
	return NULL;
}
/* take the fields the form key carries into the clock */
static void clock_from(Entry *e)
{
	struct tm t;
	int h, m, s, D, M, Y;
	unsigned char *d;
	gmtime_r(&clk, &t);
	if (!e->val && !e->ax) return;
	if (!strcmp(e->key, "TIME_()") && sscanf(e->val, "(%d:%d:%d", &h, &m, &s) == 3)
		t.tm_hour = h, t.tm_min = m, t.tm_sec = s;
	else if (!strcmp(e->key, "DATE_()") && sscanf(e->val, "(%*d.%d.%d.%d", &D, &M, &Y) == 3)
		t.tm_mday = D, t.tm_mon = M - 1, t.tm_year = Y + 100;
	else if (!strcmp(e->key, "WATCH()") && sscanf(e->val, "(%d:%d:%d,%*d,%d.%d.%d", &h, &m, &s, &D, &M, &Y) == 6)
		t.tm_hour = h, t.tm_min = m, t.tm_sec = s, t.tm_mday = D, t.tm_mon = M - 1, t.tm_year = Y + 100;
	else if ((d = dt_bytes(e)) != NULL)
		t.tm_year = (d[0] << 8 | d[1]) - 1900, t.tm_mon = d[2] - 1, t.tm_mday = d[3], t.tm_hour = d[5], t.tm_min = d[6], t.tm_sec = d[7];
	else
		return;
	clk = timegm(&t);
	has_clk = 1;
}
/* write the clock into every form */
static void clock_show(void)
{
	struct tm t;
	char v[64];
	unsigned char *d;
	gmtime_r(&clk, &t);
	for (int i = 0; i < ntab; i++) {
		Entry *e = &tab[i];
		if (!is_clock(e->key)) continue;
		if (e->val && e->val[0] == '(') {
			if (!strcmp(e->key, "TIME_()")) sprintf(v, "(%02d:%02d:%02d)", t.tm_hour, t.tm_min, t.tm_sec);
			else if (!strcmp(e->key, "DATE_()")) sprintf(v, "(%d.%02d.%02d.%02d)", t.tm_wday, t.tm_mday, t.tm_mon + 1, t.tm_year % 100);
			else sprintf(v, "(%02d:%02d:%02d,%d,%02d.%02d.%02d)", t.tm_hour, t.tm_min, t.tm_sec, t.tm_wday, t.tm_mday, t.tm_mon + 1, t.tm_year % 100);
			setval(e, v);
		} else if ((d = dt_bytes(e)) != NULL) {
			d[0] = (t.tm_year + 1900) >> 8, d[1] = (t.tm_year + 1900) & 0xFF, d[2] = t.tm_mon + 1, d[3] = t.tm_mday;
			d[4] = t.tm_wday ? t.tm_wday : 7, d[5] = t.tm_hour, d[6] = t.tm_min, d[7] = t.tm_sec;
		}
	}
}
/* move the clock by sec seconds: 0, or the refusal when beyond !CorrectionLimit */
static int clock_shift(int64_t sec)
{
	if (corr_limit >= 0 && (sec > corr_limit || sec < -corr_limit)) return D_DENIED;
	clk += (time_t)sec;
	clock_show();
	return 0;
}
/* CTIME(hh:mm:ss): the nearest such time of day */
static int clock_correct(const char *arg)
{
	int h, m, s;
	struct tm t;
	if (sscanf(arg, "%d:%d:%d", &h, &m, &s) != 3) return 1;
	gmtime_r(&clk, &t);
	int64_t diff = (int64_t)(h * 3600 + m * 60 + s) - (t.tm_hour * 3600 + t.tm_min * 60 + t.tm_sec);
	if (diff >= 43200) diff -= 86400;
	if (diff < -43200) diff += 86400;
	return clock_shift(diff);
}

/* ---- the data file ---- */
static void load(void)
{
	char path[4096], line[16384];
	const char *p = getenv("METER_STUB_DATA");
	Dl_info info;
	if (loaded) return;
	loaded = 1;
	if (!p || !*p) {
		const char *sl = dladdr((void *)load, &info) && info.dli_fname ? strrchr(info.dli_fname, '/') : NULL;
		if (sl) snprintf(path, sizeof path, "%.*s/meter.txt", (int)(sl - info.dli_fname), info.dli_fname);
		else strcpy(path, "meter.txt");
		p = path;
	}
	FILE *f = fopen(p, "r");
	if (!f) { fprintf(stderr, "meterstub: cannot open %s\n", p); return; }
	while (fgets(line, sizeof line, f)) {
		char *s = trim(line), *eq = strchr(s, '='), key[128];
		if (!*s || *s == '#' || !eq) continue;
		*eq = 0;
		char *k = trim(s), *v = trim(eq + 1);
		if (*k == '!') {
			if (!strcmp(k, "!GroupRead")) flags = (flags & ~1) | (atoi(v) ? 1 : 0);
			else if (!strcmp(k, "!Plc")) flags = (flags & ~2) | (atoi(v) ? 2 : 0);
			else if (!strcmp(k, "!GroupBufferLength")) grpbuf = atoi(v);
			else if (!strcmp(k, "!AnswerLength")) answer_len = atoi(v);
			else if (!strcmp(k, "!Identification")) snprintf(ident_msg, sizeof ident_msg, "%s", v);
			else if (!strcmp(k, "!CorrectionLimit")) corr_limit = atoi(v);
		} else if (strchr(k, '(')) {
			Entry *e = add(k);
			if (*v == '>') { snprintf(line, sizeof line, "=>%s", trim(v + 1)); setval(e, line); }
			else if (*v == '(') setval(e, v);
			else { char *w = malloc(strlen(v) + 3); sprintf(w, "(%s)", v); free(e->val); e->val = w; }
		} else if (strchr(k, '/')) {
			char *a = strchr(k, '/'), obis[64];
			*a++ = 0;
			char *at = strchr(a, '/');
			if (!at || !norm_obis(k, obis)) continue;
			*at++ = 0;
			snprintf(key, sizeof key, "%s/%d/%s", obis, atoi(a), trim(at));
			Entry *e = add(key);
			if (*trim(at) == 'm') { setval(e, v); continue; }
			Buf b = { 0 };
			int ok = 1;
			pval(v, &b, &ok);
			if (!ok) { fprintf(stderr, "meterstub: bad value for %s\n", key); free(b.p); continue; }
			free(e->ax);
			e->ax = b.p;
			e->axn = b.n;
		}
	}
	fclose(f);
	static const char *forms[] = { "TIME_()", "DATE_()", "WATCH()" };
	for (unsigned i = 0; i < sizeof forms / sizeof forms[0]; i++)
		if (find(forms[i])) clock_from(find(forms[i]));
	for (int i = 0; i < ntab; i++)
		if (strchr(tab[i].key, '/') && is_clock(tab[i].key)) clock_from(&tab[i]);
	if (has_clk) clock_show();
}

/* an empty address, or the meter's own IDENT(), reaches the meter */
static int ident_ok(const char *id)
{
	Entry *e = find("IDENT()");
	size_t n = strlen(id);
	return !*id || !e || !e->val || (!strncmp(e->val + 1, id, n) && e->val[n + 1] == ')');
}

/* ---- IEC 61107 requests ---- */
static void app(const char *s) { strncat(ans, s, sizeof ans - strlen(ans) - 1); }
/* next "NAME(...)" (brackets may nest, as in GROUP(5001()5005())) */
static const char *next_cmd(const char *s, char *name, int nn, char *args, int an)
{
	int k = 0, depth = 0;
	while (*s && strchr(" \r\n", *s)) s++;
	if (!*s) return NULL;
	while (*s && *s != '(' && k < nn - 1) name[k++] = *s++;
	name[k] = 0;
	if (*s != '(') return NULL;
	for (k = 0, s++; *s && (*s != ')' || depth); s++) {
		depth += *s == '(' ? 1 : *s == ')' ? -1 : 0;
		if (k < an - 1) args[k++] = *s;
	}
	args[k] = 0;
	return *s ? s + 1 : s;
}
static void do_reads(const char *cmds);
static void read_one(const char *name, const char *args)
{
	char key[512];
	Entry *e;
	int from = 1, cnt = -1, used = 0, got = 0;
	if (!strcmp(name, "GROUP")) { do_reads(args); return; }
	snprintf(key, sizeof key, "%s(%s)", name, args);
	app(name);
	if ((e = resolve(find(key))) && e->val) { app(e->val); app("\r\n"); return; }
	/* "i,n[,...]": the items NAME(i)..; "address,i,n" where the meter keeps NAME(address,i): NAME(address,i).. */
	const char *r = args;
	for (const char *s = args; *s; s++) if (*s == ',' && strchr(s + 1, ',')) r = s + 1;
	snprintf(key, sizeof key, "%s(%.*s%d)", name, (int)(r - args), args, atoi(r));
	if (r != args && !find(key)) r = args;
	if (*args && sscanf(r, "%d,%d", &from, &cnt) != 2) { app("(ERR01)\r\n"); return; }
	for (int i = from; cnt < 0 || i < from + cnt; i++) {
		snprintf(key, sizeof key, "%s(%.*s%d)", name, (int)(r - args), args, i);
		e = resolve(find(key));
		if (!e || !e->val) { if (!got || cnt >= 0) app("(ERR01)"); break; }
		int l = (int)strlen(e->val);
		if (got && cnt < 0 && used + l > answer_len) { app("(ERR22)"); break; }
		app(e->val);
		used += l;
		got++;
	}
	app("\r\n");
}
static void do_reads(const char *cmds)
{
	char name[64], args[4096];
	while (cmds && (cmds = next_cmd(cmds, name, sizeof name, args, sizeof args)) != NULL)
		read_one(name, args);
}
/* "NAME(v)..." or "NAME(index)(v)...": 0, or the ERR number */
static int write_one(const char *s)
{
	char name[64], g[16][512], key[600], val[8192] = "";
	int ng = 0, k;
	Entry *e = NULL;
	while (*s && strchr(" \r\n", *s)) s++;
	for (k = 0; *s && *s != '(' && k < 63; ) name[k++] = *s++;
	name[k] = 0;
	while (*s == '(' && ng < 16) {
		for (k = 0, s++; *s && *s != ')'; s++) if (k < 511) g[ng][k++] = *s;
		g[ng++][k] = 0;
		if (*s) s++;
	}
	if (!ng) return 1;
	if (!strcmp(name, "CTIME") && has_clk && find("CTIME()")) return clock_correct(g[0]);
	if (ng >= 2) {
		snprintf(key, sizeof key, "%s(%s)", name, g[0]);
		if ((e = resolve(find(key))) != NULL)
			for (int i = 1; i < ng; i++) { strcat(val, "("); strcat(val, g[i]); strcat(val, ")"); }
	}
	if (!e) {
		snprintf(key, sizeof key, "%s()", name);
		if (!(e = resolve(find(key)))) return 1;
		for (int i = 0; i < ng; i++) { strcat(val, "("); strcat(val, g[i]); strcat(val, ")"); }
	}
	setval(e, val);
	if (is_clock(e->key)) { clock_from(e); clock_show(); }
	return 0;
}

int SendPackage(const char *req)
{
	char lines[3][8192] = { "", "", "" };
	int n = 0;
	if (!comm) return E_NOCOMM;
	load();
	ans[0] = 0;
	pend = 0;
	for (const char *s = req; *s && n < 3; n++) {
		const char *e = strstr(s, "\r\n");
		int len = e ? (int)(e - s) : (int)strlen(s);
		snprintf(lines[n], sizeof lines[n], "%.*s", len, s);
		s += len + (e ? 2 : 0);
	}
	switch (lines[0][0]) {
	case 'O':
		if (!ident_ok(lines[1])) { pend = E_NOANSWER; break; }
		iec_ses = 1;
		app(ident_msg);
		break;
	case 'C': iec_ses = 0; break;
	case 'R':
		if (!iec_ses) pend = E_NOANSWER;
		else do_reads(lines[1]);
		break;
	case 'W':
		if (!iec_ses) { pend = E_NOANSWER; break; }
		if ((n = write_one(lines[1])) != 0) { sprintf(lines[2], "(ERR%02d)", n); app(lines[2]); }
		break;
	case 'F':
		if (!ident_ok(lines[1])) pend = E_NOANSWER;
		else do_reads(lines[2]);
		break;
	default: pend = E_REQUEST;
	}
	return 0;
}

int GetPackage(char *buf, int len)
{
	int e = pend;
	pend = 0;
	if (e) return e;
	if ((int)strlen(ans) >= len) return E_TOOLONG;
	strcpy(buf, ans);
	ans[0] = 0;
	return 0;
}

/* "CTIME(12:00:00)!": every meter on the line takes it as a write; nobody answers */
int SendBroadCast(const char *cmd)
{
	char s[8192];
	if (!comm) return E_NOCOMM;
	load();
	snprintf(s, sizeof s, "%s", cmd);
	char *bang = strrchr(s, '!');
	if (bang) *bang = 0;
	write_one(s);
	return 0;
}

int SendSimpleCommandWithoutAnswer(const char *req)
{
	int r = SendPackage(req);
	ans[0] = 0;
	pend = 0;
	return r;
}

int SetCommunications(void *hComm) { comm = hComm != NULL; return comm ? 0 : E_NOCOMM; }

/* 0: ProtocolSettings flags (1 GroupRead, 2 Plc); 1: answer buffer of the old GROUP read */
int GetSetting(int id) { load(); return id == 0 ? flags : id == 1 ? grpbuf : 0; }
int SetSetting(int id, int value)
{
	load();
	if (id == 0) flags = value;
	else if (id == 1) grpbuf = value;
	else return E_REQUEST;
	return 0;
}

int GetErrorDescription(int code, char *buf, int len)
{
	const char *t;
	switch (code) {
	case E_NOCOMM: t = "communications are not set"; break;
	case E_NOANSWER: t = "no answer from the meter"; break;
	case E_NOSESSION: t = "no session is open"; break;
	case E_REQUEST: t = "request not understood"; break;
	case E_TOOLONG: t = "answer too long"; break;
	case D_DENIED: t = "read-write denied"; break;
	case D_UNDEFINED: t = "object undefined"; break;
	case D_TYPE: t = "type unmatched"; break;
	case D_OTHER: t = "other reason"; break;
	default: snprintf(buf, len, "ERR%02d", code); return 1;
	}
	snprintf(buf, len, "%s", t);
	return 0;
}

/* ---- DLMS requests (SendToDlms) ----
   OPEN <address> | CLOSE
   GET <obis> <class> <attr> [E <from> <to> <ncols> | R <YYYYMMDDhhmmss> <YYYYMMDDhhmmss> <ncols>]
   SET <obis> <class> <attr> <value as A-XDR hex>
   ACTION <obis> <class> <method> <parameter as A-XDR hex>
   GET fills the record: class@496, attribute@500, value tag@512, value length@516, pointer to the A-XDR value
   @520 (the value itself @528),
   and the scalar views the driver reads at fixed offsets. Returns 0 or an error code. */
#define REC_DATA 528
#define REC_SIZE 65536
static const struct { int cls, attr, off, size; } views[] = {
	{ 8, 8, 21, 1 },   /* DLMSClasses.Profile.B21: clock, daylight savings enabled */
	{ 8, 4, 40, 1 },   /* DLMSClasses.CalendarClock.B40: clock status */
	{ 5, 8, 208, 4 },  /* demand register period */
	{ 7, 4, 268, 4 },  /* profile capture period */
};
static int hexbuf(const char *s, Buf *b)
{
	s = skipsp(s);
	for (; hexv((unsigned char)s[0]) >= 0 && hexv((unsigned char)s[1]) >= 0; s += 2)
		put(b, hexv((unsigned char)s[0]) * 16 + hexv((unsigned char)s[1]));
	return b->n > 0;
}
static int fill(unsigned char *rec, int cls, int attr, const unsigned char *ax, int n)
{
	int64_t v;
	if (n > REC_SIZE - REC_DATA) return E_TOOLONG;
	memset(rec, 0, REC_DATA);
	memcpy(rec + 496, &cls, 4);
	memcpy(rec + 500, &attr, 4);
	int tag = ax[0];
	memcpy(rec + 512, &tag, 4);
	memcpy(rec + 516, &n, 4);
	unsigned char *data = rec + REC_DATA;
	memcpy(rec + 520, &data, sizeof data);
	memcpy(data, ax, n);
	for (unsigned i = 0; i < sizeof views / sizeof views[0]; i++)
		if (views[i].cls == cls && views[i].attr == attr && axint(ax, &v))
			memcpy(rec + views[i].off, &v, views[i].size);
	return 0;
}
/* method line: "ok" or "OBIS/CLASS/ATTR:=VALUE; ..." ($ = the parameter) */
static int effects(char *list, const Buf *param)
{
	char *s = list, key[128], obis[64];
	while (s && *(s = (char *)skipsp(s))) {
		char *as = strstr(s, ":="), *plus = strstr(s, "+="), *end;
		if (plus && (!as || plus < as)) as = plus;
		if (!as) return strncmp(s, "ok", 2) ? D_OTHER : 0;
		char op = *as;
		*as = 0;
		int cls = 0;
		char attr[16] = "";
		char *sl = strchr(s, '/');
		if (!sl || !norm_obis(s, obis) || sscanf(sl + 1, "%d/%15s", &cls, attr) < 2) { *as = op; return D_OTHER; }
		*as = op;
		snprintf(key, sizeof key, "%s/%d/%s", obis, cls, attr);
		Entry *e = find(key);
		if (!e || !e->ax) return D_OTHER;
		if (op == '+') {
			/* "CLOCK+=$": a clock correction by the parameter, in seconds */
			int64_t sec;
			if (!is_clock(key) || !dt_bytes(e) || param->n == 0 || !axint(param->p, &sec)) return D_TYPE;
			int r = clock_shift(sec);
			if (r) return r;
			end = (char *)skipsp(as + 2);
			if (*end == '$') end++;
			s = strchr(end, ';');
			if (s) s++;
			continue;
		}
		Buf b = { 0 };
		int ok = 1;
		const char *v = skipsp(as + 2);
		if (*v == '$') { end = (char *)v + 1; for (int i = 0; i < param->n; i++) put(&b, param->p[i]); }
		else end = (char *)pval(v, &b, &ok);
		if (!ok || !b.n) { free(b.p); return D_OTHER; }
		free(e->ax);
		e->ax = b.p;
		e->axn = b.n;
		s = strchr(end, ';');
		if (s) s++;
	}
	return 0;
}

int SendToDlms(const char *req, unsigned char *rec)
{
	char op[16], o[64], obis[64], key[128], m = 0, a[32], b[32];
	int cls, at, k = 0, nc = 0, r;
	if (!comm) return E_NOCOMM;
	load();
	if (sscanf(req, "%15s%n", op, &k) < 1) return E_REQUEST;
	req += k;
	if (!strcmp(op, "OPEN")) {
		snprintf(o, sizeof o, "%s", skipsp(req));
		if (!ident_ok(trim(o))) return E_NOANSWER;
		dlms_ses = 1;
		return 0;
	}
	if (!strcmp(op, "CLOSE")) { dlms_ses = 0; return 0; }
	if (!dlms_ses) return E_NOSESSION;
	if (sscanf(req, "%63s %d %d%n", o, &cls, &at, &k) < 3 || !norm_obis(o, obis)) return E_REQUEST;
	req += k;
	snprintf(key, sizeof key, !strcmp(op, "ACTION") ? "%s/%d/m%d" : "%s/%d/%d", obis, cls, at);
	Entry *e = find(key);
	if (!e || (strcmp(op, "ACTION") && !e->ax)) return D_UNDEFINED;
	Buf v = { 0 };
	if (!strcmp(op, "GET")) {
		if (sscanf(req, " %c %31s %31s %d", &m, a, b, &nc) < 4) return fill(rec, cls, at, e->ax, e->axn);
		if ((r = select_rows(e->ax, &v, m, atoll(a), atoll(b), nc)) == 0) r = fill(rec, cls, at, v.p, v.n);
	} else if (!strcmp(op, "SET")) {
		if (!hexbuf(req, &v)) return E_REQUEST;
		free(e->ax);
		e->ax = v.p;
		e->axn = v.n;
		if (is_clock(key)) { clock_from(e); clock_show(); }
		return 0;
	} else if (!strcmp(op, "ACTION")) {
		char *copy = strdup(e->val ? e->val : "ok");
		hexbuf(req, &v);
		r = effects(copy, &v);
		free(copy);
	} else
		r = E_REQUEST;
	free(v.p);
	return r;
}
