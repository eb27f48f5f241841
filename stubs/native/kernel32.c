/* Stand-in for the one Windows kernel32 call the client makes (SingleProcess): ExitProcess ends
   the process with its code. */
#include <stdlib.h>

int ExitProcess(unsigned int code)
{
    exit((int)code);
}
