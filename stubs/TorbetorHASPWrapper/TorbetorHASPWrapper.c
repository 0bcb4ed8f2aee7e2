/*
 * Stand-in for the native HASP dongle wrapper TorbetorHASPWrapper, which cannot be had here.
 * There is no dongle: the licence infrastructure is never ready, no state change is ever
 * reported, and the last error says so.
 */
#define HASP_STUB_NO_DONGLE 7

int isInfrastructureReady(void)
{
    return 0;
}

void registerCallback(void (*callback)(int, void *), void *userPtr)
{
    (void)callback;
    (void)userPtr;
}

int getLastError(void)
{
    return HASP_STUB_NO_DONGLE;
}
