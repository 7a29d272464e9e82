/* Stand-in for winmm's MCI: 0 answers OPEN <file> TYPE <type> ALIAS <alias> for an existing
   file and SET <alias> TIME FORMAT <format> for an open alias; all else gets an MCI error. */
#define _GNU_SOURCE
#include <stdio.h>
#include <string.h>
#include <unistd.h>

static char aliases[256][128];
static int opened;

int mciSendString(const char *command, char *answer, unsigned length, void *callback)
{
	const char *type = strcasestr(command, " TYPE "), *alias = strcasestr(command, " ALIAS ");
	const char *format = strcasestr(command, " TIME FORMAT ");
	char name[1024];
	int i;

	if (!strncasecmp(command, "OPEN ", 5) && type && alias > type) {
		snprintf(name, sizeof name, "%.*s", (int)(type - command - 5), command + 5);
		if (access(name, F_OK))
			return 275; /* MCIERR_FILE_NOT_FOUND */
		if (opened == 256)
			return 264; /* MCIERR_OUT_OF_MEMORY */
		snprintf(aliases[opened++], 128, "%s", alias + 7);
		return 0;
	}
	if (!strncasecmp(command, "SET ", 4) && format) {
		snprintf(name, sizeof name, "%.*s", (int)(format - command - 4), command + 4);
		for (i = 0; i < opened; i++)
			if (!strcasecmp(aliases[i], name))
				return 0;
		return 263; /* MCIERR_INVALID_DEVICE_NAME */
	}
	return 261; /* MCIERR_UNRECOGNIZED_COMMAND */
}
