/* Stand-in for the two Windows OpenGL (opengl32.dll) calls the program imports, over GLX. */
#include <GL/glx.h>

void *wglGetCurrentContext(void)
{
    return glXGetCurrentContext();
}

/* A GLX context shares its lists when it is made, so there is nothing left to do here. */
int wglShareLists(void *share, void *source)
{
    return 1;
}
