/*
 * Stand-in for the native lens-distortion library undist64, whose calibration format is not
 * known here. Every call succeeds; a frame is handed through unchanged.
 */
#include <stdint.h>
#include <string.h>

uint32_t init(const uint16_t *iniFilePath, uint32_t *error)
{
    (void)iniFilePath;
    *error = 0;
    return 0;
}

uint32_t compensate_distortion(uint32_t id, const void *input, void *output, uint32_t inputSize, uint32_t outputSize, uint32_t *error)
{
    (void)id;
    memcpy(output, input, inputSize < outputSize ? inputSize : outputSize);
    *error = 0;
    return 0;
}

uint32_t get_error_text(uint32_t value, uint16_t *str, uint32_t *bufSize, uint32_t *error)
{
    static const char text[] = "undist64 stand-in: no distortion correction, error ";
    char number[16];
    uint32_t i = 0, j = 0, n = value;

    do { number[j++] = (char)('0' + n % 10); n /= 10; } while (n && j < sizeof number);
    for (; text[i] && i + 1 < *bufSize; i++)
        str[i] = (uint16_t)text[i];
    while (j && i + 1 < *bufSize)
        str[i++] = (uint16_t)number[--j];
    str[i] = 0;
    *bufSize = i;
    *error = 0;
    return 0;
}

uint32_t release(uint32_t id, uint32_t *error)
{
    (void)id;
    *error = 0;
    return 0;
}
