/* Stand-in for user32.dll's MessageBoxW: writes "<caption>: <text>" to standard error, the
   UTF-16 strings as UTF-8, and returns IDOK (1). */
#include <stdint.h>
#include <stdio.h>

static void put_utf8(const uint16_t *s) {
  for (; s && *s; s++) {
    uint32_t c = *s;
    if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
      c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
    if (c < 0x80) fputc(c, stderr);
    else if (c < 0x800) fprintf(stderr, "%c%c", 0xC0 | c >> 6, 0x80 | (c & 0x3F));
    else if (c < 0x10000) fprintf(stderr, "%c%c%c", 0xE0 | c >> 12, 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
    else fprintf(stderr, "%c%c%c%c", 0xF0 | c >> 18, 0x80 | (c >> 12 & 0x3F), 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
  }
}

int MessageBoxW(void *owner, const uint16_t *text, const uint16_t *caption, unsigned type) {
  (void)owner; (void)type;
  put_utf8(caption);
  fputs(": ", stderr);
  put_utf8(text);
  fputc('\n', stderr);
  return 1;
}
