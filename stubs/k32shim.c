/* Stands in for the Windows API (kernel32.dll): LoadLibrary, GetProcAddress and FreeLibrary, which
   Module1 imports, over dlopen/dlsym/dlclose. Mapped for the driver by ce308.dll.config
   (kernel32.dll -> libk32shim.so). Like Windows, a bare file name is looked for first in the folder
   the program's libraries sit in (here: the folder of this shim), then along the usual search path. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

void *LoadLibrary(const char *name)
{
	Dl_info info;
	char path[4096];
	void *h;
	if (name == NULL || *name == 0)
		return NULL;
	if (strchr(name, '/') == NULL && dladdr((void *)LoadLibrary, &info) && info.dli_fname) {
		const char *slash = strrchr(info.dli_fname, '/');
		if (slash) {
			snprintf(path, sizeof path, "%.*s/%s", (int)(slash - info.dli_fname), info.dli_fname, name);
			if ((h = dlopen(path, RTLD_NOW | RTLD_LOCAL)) != NULL)
				return h;
		}
	}
	return dlopen(name, RTLD_NOW | RTLD_LOCAL);
}

void *GetProcAddress(void *h, const char *name) { return h ? dlsym(h, name) : NULL; }

int FreeLibrary(void *h) { return h != NULL && dlclose(h) == 0; }
