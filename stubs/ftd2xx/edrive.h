/* Stand-in for the cable-to-module wiring inside libftd2xx.so (not an FTDI header): what the D2XX
   stand-in (ftd2xx.c) and the simulated E-Drive module (edrive.c) call of each other. */
#ifndef EDRIVE_H
#define EDRIVE_H

#define STUB_INTERNAL __attribute__((visibility("hidden")))

/* ftd2xx.c: one lock for the cable and the module (recursive: the module sends while receiving) */
STUB_INTERNAL void stub_lock(void);
STUB_INTERNAL void stub_unlock(void);
/* ftd2xx.c: queue bytes of the module for the host (module_send takes the lock and calls this) */
STUB_INTERNAL void cable_queue(const unsigned char *data, int length);

/* edrive.c: the cable is opened: (re)load the module when its configuration or file changed */
STUB_INTERNAL void edrive_power(void);
/* edrive.c: bytes the host wrote in one FT_Write */
STUB_INTERNAL void edrive_receive(const unsigned char *data, int length);

#endif
