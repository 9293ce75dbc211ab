/* Stand-in for the device's system library coredll.dll: the three calls that TimeExpenseMobile
 * makes. The build compiles it into libcoredll.so beside the exe, where Mono finds it. */
#include <stdint.h>
#include <stdlib.h>

#define CSIDL_APPDATA 26
#define MAX_PATH_CHARS 255

/* There is no soft input panel here, so no window has focus and messages go nowhere. */
int GetFocus(void)
{
	return 0;
}

int SendMessage(int hWnd, unsigned int wMsg, unsigned int wParam, unsigned int lParam)
{
	return 0;
}

/* Writes the application data folder (the user's home folder) into lpszPath as UTF-16 ending
 * in 0. Other folders are not known here. */
int SHGetSpecialFolderPath(int hwndOwner, uint16_t *lpszPath, int nFolder, int fCreate)
{
	const char *home = getenv("HOME");
	int i;
	if (nFolder != CSIDL_APPDATA || home == NULL)
		return 0;
	for (i = 0; home[i] != '\0' && i < MAX_PATH_CHARS - 1; i++)
		lpszPath[i] = (unsigned char)home[i];
	lpszPath[i] = 0;
	return 1;
}
