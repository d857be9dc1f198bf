/* Stand-in for FTDI's D2XX driver library (ftd2xx.dll; mono maps [DllImport("ftd2xx.dll")] to
   libftd2xx.so beside the exe or on LD_LIBRARY_PATH). It presents one SELVINEX cable (FT232R,
   VID 0x0403, PID 41537 = 0xA241) with the simulated E-Drive module of edrive.c behind it. It
   exports the FT_* entry points of src/IO/FtdiDevice.cs that the jobs reach: FT_CreateDeviceInfoList,
   FT_GetDeviceInfoList, FT_Open, FT_Close, FT_Purge, FT_Write, FT_GetQueueStatus, FT_Read,
   FT_SetBaudRate, FT_SetDataCharacteristics and FT_SetTimeouts (not the EEPROM calls FT_EE_Read and
   FT_EE_Program). The module is configured by environment variables, see edrive.c.
   Build: gcc -shared -fPIC -o libftd2xx.so followed by all C files in stubs/ftd2xx */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>

#include "edrive.h"
#include "module.h"

typedef unsigned int DWORD;
typedef unsigned char UCHAR;
typedef unsigned int FT_STATUS;
typedef void *FT_HANDLE;

enum { FT_OK, FT_INVALID_HANDLE, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED };

#define FT_DEVICE_232R 5

typedef struct {
	DWORD Flags;
	DWORD Type;
	DWORD ID;
	DWORD LocId;
	char SerialNumber[16];
	char Description[64];
	FT_HANDLE ftHandle;
} FT_DEVICE_LIST_INFO_NODE;

static struct {
	int open;
	unsigned char *rx;	/* bytes of the module not yet read by the host */
	size_t rx_length, rx_size;
} cable;

static pthread_mutex_t lock;
static pthread_once_t lock_once = PTHREAD_ONCE_INIT;

static void lock_init(void)
{
	pthread_mutexattr_t attributes;
	pthread_mutexattr_init(&attributes);
	pthread_mutexattr_settype(&attributes, PTHREAD_MUTEX_RECURSIVE);
	pthread_mutex_init(&lock, &attributes);
}

void stub_lock(void)
{
	pthread_once(&lock_once, lock_init);
	pthread_mutex_lock(&lock);
}

void stub_unlock(void)
{
	pthread_mutex_unlock(&lock);
}

void cable_queue(const unsigned char *data, int length)
{
	if (!cable.open || length <= 0)
		return;	/* nobody listens: the bytes are lost */
	if (cable.rx_length + length > cable.rx_size) {
		cable.rx_size = (cable.rx_length + length) * 2;
		cable.rx = realloc(cable.rx, cable.rx_size);
	}
	memcpy(cable.rx + cable.rx_length, data, length);
	cable.rx_length += length;
}

STUB_INTERNAL void module_send(const unsigned char *data, int length)
{
	stub_lock();
	cable_queue(data, length);
	stub_unlock();
}

/* takes the lock; FT_INVALID_HANDLE unless the handle is the open cable */
static FT_STATUS lock_handle(FT_HANDLE handle)
{
	stub_lock();
	return cable.open && handle == (FT_HANDLE)&cable ? FT_OK : FT_INVALID_HANDLE;
}

/* leaves the lock */
static FT_STATUS unlock(FT_STATUS status)
{
	stub_unlock();
	return status;
}

FT_STATUS FT_CreateDeviceInfoList(DWORD *count)
{
	*count = 1;
	return FT_OK;
}

FT_STATUS FT_GetDeviceInfoList(FT_DEVICE_LIST_INFO_NODE *list, DWORD *count)
{
	memset(list, 0, sizeof(*list));
	list->Type = FT_DEVICE_232R;
	list->ID = 0x0403A241;
	strcpy(list->SerialNumber, "SX000001");
	strcpy(list->Description, "SELVINEX USB Cable");
	*count = 1;
	return FT_OK;
}

FT_STATUS FT_Open(int index, FT_HANDLE *handle)
{
	FT_STATUS status = FT_OK;
	stub_lock();
	if (index != 0)
		status = FT_DEVICE_NOT_FOUND;
	else if (cable.open)
		status = FT_DEVICE_NOT_OPENED;	/* D2XX opens a device only once */
	else {
		cable.open = 1;
		cable.rx_length = 0;
		*handle = (FT_HANDLE)&cable;
		edrive_power();
	}
	return unlock(status);
}

FT_STATUS FT_Close(FT_HANDLE handle)
{
	FT_STATUS status = lock_handle(handle);
	if (status == FT_OK)
		cable.open = 0;
	return unlock(status);
}

/* the program purges both ways; what the host wrote is already with the module */
FT_STATUS FT_Purge(FT_HANDLE handle, DWORD mask)
{
	FT_STATUS status = lock_handle(handle);
	(void)mask;
	if (status == FT_OK)
		cable.rx_length = 0;
	return unlock(status);
}

FT_STATUS FT_Write(FT_HANDLE handle, void *buffer, DWORD length, DWORD *written)
{
	FT_STATUS status = lock_handle(handle);
	if (status == FT_OK) {
		edrive_receive(buffer, (int)length);
		*written = length;
	}
	return unlock(status);
}

FT_STATUS FT_GetQueueStatus(FT_HANDLE handle, DWORD *count)
{
	FT_STATUS status = lock_handle(handle);
	if (status == FT_OK)
		*count = (DWORD)cable.rx_length;
	return unlock(status);
}

/* the program reads no more than FT_GetQueueStatus reported, so this never waits */
FT_STATUS FT_Read(FT_HANDLE handle, void *buffer, DWORD length, DWORD *read)
{
	FT_STATUS status = lock_handle(handle);
	size_t count = cable.rx_length < length ? cable.rx_length : length;
	if (status == FT_OK) {
		memcpy(buffer, cable.rx, count);
		memmove(cable.rx, cable.rx + count, cable.rx_length - count);
		cable.rx_length -= count;
		*read = (DWORD)count;
	}
	return unlock(status);
}

/* the module follows any line settings */
FT_STATUS FT_SetBaudRate(FT_HANDLE handle, DWORD baud)
{
	(void)baud;
	return unlock(lock_handle(handle));
}

FT_STATUS FT_SetDataCharacteristics(FT_HANDLE handle, UCHAR bits, UCHAR stop, UCHAR parity)
{
	(void)bits, (void)stop, (void)parity;
	return unlock(lock_handle(handle));
}

FT_STATUS FT_SetTimeouts(FT_HANDLE handle, DWORD read_timeout, DWORD write_timeout)
{
	(void)read_timeout, (void)write_timeout;
	return unlock(lock_handle(handle));
}
