/* Stand-in for the native capture library that ZALVILIONativePlugin.cs loads by DllImport. No video is
 * encoded: StartRecorde opens the file it is given and says so in its first line, Handle appends one
 * line for each captured frame, StopRecorde closes the file. */
#include <stdio.h>

static FILE *output;
static int texture;
static int frames;

int ZALVILIONativePlugin_ReplaceTexPtr(int texturePtr)
{
    texture = texturePtr;
    return 1;
}

int ZALVILIONativePlugin_StartRecorde(const char *filename, int texturePtr, int textureWidth, int textureHeight)
{
    if (output != NULL)
        fclose(output);
    output = fopen(filename, "w");
    if (output == NULL)
        return 0;
    texture = texturePtr;
    frames = 0;
    fprintf(output, "No video encoded (capture stand-in): frames of texture %d, %dx%d\n", texturePtr, textureWidth, textureHeight);
    return 1;
}

int ZALVILIONativePlugin_Handle(void)
{
    if (output == NULL)
        return 0;
    fprintf(output, "frame %d texture %d\n", ++frames, texture);
    return 1;
}

int ZALVILIONativePlugin_StopRecorde(void)
{
    if (output != NULL)
        fclose(output);
    output = NULL;
    return 1;
}
