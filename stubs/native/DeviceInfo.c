/* Stand-in for the native DeviceInfo library of the client's serial link: it answers the number n
   of the first COMn entry in the working folder (a link to the robot's serial device), or -1. */
#include <dirent.h>
#include <stdlib.h>
#include <string.h>

int GetDjiSerialPort(void)
{
    DIR *dir = opendir(".");
    struct dirent *e;
    int n = -1;
    if (dir == NULL) return -1;
    while (n < 0 && (e = readdir(dir)) != NULL) {
        if (strncmp(e->d_name, "COM", 3) == 0 && e->d_name[3] >= '0' && e->d_name[3] <= '9')
            n = atoi(e->d_name + 3);
    }
    closedir(dir);
    return n;
}
