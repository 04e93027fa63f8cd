/* Plain stand-in for the native engine StereoStitchEngine.dll, which captures the cameras and
   stitches them. Two cameras with three stream configs each; the "stitched frame" is the current
   GL context cleared to a colour computed from the view. */
#include <GL/gl.h>
#include <math.h>
#include <pthread.h>
#include <unistd.h>

#define CAMERAS 2
#define CONFIGS 3

typedef struct { int w, h, type; float fps; } StreamConfig;

/* Type codes as the program names them: 2 YUY2, 8 RGB32, 10 MJPG. */
static const StreamConfig configs[CAMERAS][CONFIGS] = {
    { { 1280, 720, 2, 29.97003f }, { 1920, 1080, 10, 30.0f }, { 640, 480, 8, 60.0f } },
    { { 1280, 720, 2, 29.97003f }, { 1920, 1080, 10, 25.0f }, { 800, 600, 8, 15.0f } },
};

static int currentConfig[CAMERAS];
static int drawing = 1;
static pthread_mutex_t output = PTHREAD_MUTEX_INITIALIZER;

/* Config IDs are unique across cameras: camera c's config n has ID c * CONFIGS + n + 1. */
int getCameraStreamConfigs(int monikerID, int next, int *w, int *h, int *type, float *fps, int *confID)
{
    if (monikerID < 0 || monikerID >= CAMERAS || next < 0 || next >= CONFIGS)
        return 0;
    const StreamConfig *c = &configs[monikerID][next];
    *w = c->w;
    *h = c->h;
    *type = c->type;
    *fps = c->fps;
    *confID = monikerID * CONFIGS + next + 1;
    return 1;
}

void setCameraStreamConfig(int monikerID, int configID)
{
    if (monikerID >= 0 && monikerID < CAMERAS)
        currentConfig[monikerID] = configID;
}

void drawStitchedFrame(void *hwnd, void *ctx, int drawEnabled, int mode, int anaglyphMode,
                       float asp, float F, float H, float P)
{
    drawing = drawEnabled != 0;
    if (!drawing)
        return;
    float r = 0.5f + 0.5f * sinf(H), g = 0.5f + 0.5f * sinf(2 * P), b = (F - 0.5f) / 1.5f;
    if (mode)
        b = 1 - b;
    if (anaglyphMode)
    {
        g = b = (g + b) / 2;
        r = 1;
    }
    glClearColor(r, g, b, 1);
    glClear(GL_COLOR_BUFFER_BIT);
}

int isDrawingStitchedFrame(void)
{
    return drawing;
}

void csleep_for(int duration)
{
    usleep(duration);
}

void lockOutput(void)
{
    pthread_mutex_lock(&output);
}

void unlockOutput(void)
{
    pthread_mutex_unlock(&output);
}
