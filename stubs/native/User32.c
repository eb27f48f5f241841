/* Stand-in for the one Windows User32 call the client makes (SingleProcess): MessageBoxW shows
   its title and text on standard error, as there is no desktop, and answers OK (1). */
#include <stdio.h>
#include <stdint.h>

static void put_utf16(const uint16_t *s)
{
    for (; s && *s; s++) {
        uint16_t c = *s;
        if (c < 0x80) fputc(c, stderr);
        else if (c < 0x800) { fputc(0xC0 | (c >> 6), stderr); fputc(0x80 | (c & 0x3F), stderr); }
        else { fputc(0xE0 | (c >> 12), stderr); fputc(0x80 | ((c >> 6) & 0x3F), stderr); fputc(0x80 | (c & 0x3F), stderr); }
    }
}

int MessageBoxW(int hwnd, const uint16_t *text, const uint16_t *title, unsigned int type)
{
    put_utf16(title);
    fputs(": ", stderr);
    put_utf16(text);
    fputc('\n', stderr);
    fflush(stderr);
    return 1;
}
