/* Stand-in for the two winmm.dll functions WindowsMidiForm calls, built by the build into
   libwinmm.so beside BranetorMidi.dll: a plain list of two MIDI output devices. */
#include <stdint.h>
#include <string.h>
#include <stdio.h>

typedef struct {
    int16_t mid;
    int16_t pid;
    int32_t driverVersion;
    char name[32];
    int16_t technology;
    int16_t voices;
    int16_t notes;
    int16_t channelMask;
    int32_t support;
} MidiOutCaps;

int32_t midiOutGetNumDevs(void) { return 2; }

int32_t midiOutGetDevCaps(int32_t deviceID, MidiOutCaps *caps, int32_t size)
{
    if (deviceID < 0 || deviceID >= midiOutGetNumDevs() || size < (int32_t)sizeof(MidiOutCaps)) return 2; /* MMSYSERR_BADDEVICEID */
    memset(caps, 0, sizeof(MidiOutCaps));
    snprintf(caps->name, sizeof caps->name, "Stand-in MIDI Out %d", deviceID + 1);
    caps->technology = 7; /* MOD_SWSYNTH */
    caps->voices = 32;
    caps->notes = 32;
    caps->channelMask = -1;
    return 0;
}
