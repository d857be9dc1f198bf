/* Stand-in for FTDI's D2XX driver library (ftd2xx.dll; mono maps [DllImport("ftd2xx.dll")] to
   libftd2xx.so beside the exe or on LD_LIBRARY_PATH). It presents one SELVINEX cable (FT232R,
   VID 0x0403, PID 41537 = 0xA241) with the simulated E-Drive module of edrive.c behind it, and
   exports only the FT_* entry points src/Wrapping/Ftd2xx.cs declares. The module is configured
   by environment variables, see edrive.c. */
// Build (all C files of this folder): gcc -shared -fPIC -o libftd2xx.so stubs/ftd2xx/*.c
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#include "edrive.h"
#include "module.h"

typedef unsigned int DWORD;
typedef unsigned short WORD;
typedef unsigned char UCHAR;
typedef unsigned int FT_STATUS;
typedef void *FT_HANDLE;

enum { FT_OK, FT_INVALID_HANDLE, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED, FT_IO_ERROR,
	FT_INSUFFICIENT_RESOURCES, FT_INVALID_PARAMETER, FT_INVALID_BAUD_RATE };

#define FT_DEVICE_232R 5
#define FT_FLAGS_OPENED 1
#define FT_PURGE_RX 1
#define FT_PURGE_TX 2

typedef struct {
	DWORD Flags;
	DWORD Type;
	DWORD ID;
	DWORD LocId;
	char SerialNumber[16];
	char Description[64];
	FT_HANDLE ftHandle;
} FT_DEVICE_LIST_INFO_NODE;

/* FT_PROGRAM_DATA up to the FT232R extensions (Version 2) */
typedef struct {
	DWORD Signature1, Signature2, Version;
	WORD VendorId, ProductId;
	char *Manufacturer, *ManufacturerId, *Description, *SerialNumber;
	WORD MaxPower, PnP, SelfPowered, RemoteWakeup;
	UCHAR Rev4, IsoIn, IsoOut, PullDownEnable, SerNumEnable, USBVersionEnable;
	WORD USBVersion;
	UCHAR Rev5, IsoInA, IsoInB, IsoOutA, IsoOutB, PullDownEnable5, SerNumEnable5, USBVersionEnable5;
	WORD USBVersion5;
	UCHAR AIsHighCurrent, BIsHighCurrent, IFAIsFifo, IFAIsFifoTar, IFAIsFastSer, AIsVCP,
		IFBIsFifo, IFBIsFifoTar, IFBIsFastSer, BIsVCP;
	UCHAR UseExtOsc, HighDriveIOs, EndpointSize, PullDownEnableR, SerNumEnableR,
		InvertTXD, InvertRXD, InvertRTS, InvertCTS, InvertDTR, InvertDSR, InvertDCD, InvertRI,
		Cbus0, Cbus1, Cbus2, Cbus3, Cbus4, RIsD2XX;
} FT_PROGRAM_DATA;

/* the cable's EEPROM (FT232R defaults; CBUS0..4 = TXLED, RXLED, TXDEN, PWRON, SLEEP) */
static struct {
	WORD vid, pid;
	char manufacturer[32], manufacturer_id[16], description[64], serial[16];
	WORD max_power, pnp, self_powered, remote_wakeup;
	UCHAR ext_osc, high_drive, endpoint_size, pull_down, serial_enable, invert, cbus[5], d2xx;
} eeprom = { 0x0403, 0xA241, "SELVINEX", "SX", "SELVINEX USB Cable", "SX000001",
	90, 1, 0, 0, 0, 0, 64, 0, 1, 0, { 3, 2, 0, 1, 5 }, 1 };

static struct {
	int open;
	DWORD baud, read_timeout, write_timeout;
	UCHAR bits, stop, parity;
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

static int valid(FT_HANDLE handle)
{
	return cable.open && handle == (FT_HANDLE)&cable;
}

static void copy_string(char *target, size_t size, const char *source)
{
	strncpy(target, source ? source : "", size - 1);
	target[size - 1] = 0;
}

FT_STATUS FT_CreateDeviceInfoList(DWORD *count)
{
	if (!count)
		return FT_INVALID_PARAMETER;
	*count = 1;
	return FT_OK;
}

FT_STATUS FT_GetDeviceInfoList(FT_DEVICE_LIST_INFO_NODE *list, DWORD *count)
{
	if (!list || !count)
		return FT_INVALID_PARAMETER;
	stub_lock();
	memset(list, 0, sizeof(*list));
	list->Flags = cable.open ? FT_FLAGS_OPENED : 0;
	list->Type = FT_DEVICE_232R;
	list->ID = ((DWORD)eeprom.vid << 16) | eeprom.pid;
	list->LocId = 0x11;
	copy_string(list->SerialNumber, sizeof(list->SerialNumber), eeprom.serial);
	copy_string(list->Description, sizeof(list->Description), eeprom.description);
	list->ftHandle = cable.open ? (FT_HANDLE)&cable : 0;
	*count = 1;
	stub_unlock();
	return FT_OK;
}

FT_STATUS FT_Open(int index, FT_HANDLE *handle)
{
	FT_STATUS status = FT_OK;
	if (!handle)
		return FT_INVALID_PARAMETER;
	stub_lock();
	if (index != 0)
		status = FT_DEVICE_NOT_FOUND;
	else if (cable.open)
		status = FT_DEVICE_NOT_OPENED;	/* D2XX opens a device only once */
	else {
		cable.open = 1;
		cable.rx_length = 0;
		cable.baud = 9600;
		cable.read_timeout = cable.write_timeout = 0;
		cable.bits = 8;
		cable.stop = cable.parity = 0;
		*handle = (FT_HANDLE)&cable;
		edrive_power();
	}
	stub_unlock();
	return status;
}

FT_STATUS FT_Close(FT_HANDLE handle)
{
	FT_STATUS status = FT_OK;
	stub_lock();
	if (!valid(handle))
		status = FT_INVALID_HANDLE;
	else {
		cable.open = 0;
		cable.rx_length = 0;
	}
	stub_unlock();
	return status;
}

FT_STATUS FT_Purge(FT_HANDLE handle, DWORD mask)
{
	FT_STATUS status = FT_OK;
	stub_lock();
	if (!valid(handle))
		status = FT_INVALID_HANDLE;
	else if (mask & FT_PURGE_RX)
		cable.rx_length = 0;
	stub_unlock();
	return status;
}

FT_STATUS FT_Write(FT_HANDLE handle, void *buffer, DWORD length, DWORD *written)
{
	FT_STATUS status = FT_OK;
	if (!buffer || !written)
		return FT_INVALID_PARAMETER;
	stub_lock();
	if (!valid(handle))
		status = FT_INVALID_HANDLE;
	else {
		edrive_receive(buffer, (int)length);
		*written = length;
	}
	stub_unlock();
	return status;
}

FT_STATUS FT_GetQueueStatus(FT_HANDLE handle, DWORD *count)
{
	FT_STATUS status = FT_OK;
	if (!count)
		return FT_INVALID_PARAMETER;
	stub_lock();
	if (!valid(handle))
		status = FT_INVALID_HANDLE;
	else
		*count = (DWORD)cable.rx_length;
	stub_unlock();
	return status;
}

static long long now_ms(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return (long long)t.tv_sec * 1000 + t.tv_nsec / 1000000;
}

/* returns when length bytes are there or the read timeout (0 = none) has passed */
FT_STATUS FT_Read(FT_HANDLE handle, void *buffer, DWORD length, DWORD *read)
{
	long long limit;
	size_t count;
	if (!buffer || !read)
		return FT_INVALID_PARAMETER;
	stub_lock();
	if (!valid(handle)) {
		stub_unlock();
		return FT_INVALID_HANDLE;
	}
	limit = now_ms() + cable.read_timeout;
	while (cable.open && cable.rx_length < length && (cable.read_timeout == 0 || now_ms() < limit)) {
		struct timespec pause = { 0, 1000000 };
		stub_unlock();
		nanosleep(&pause, 0);
		stub_lock();
	}
	count = cable.rx_length < length ? cable.rx_length : length;
	memcpy(buffer, cable.rx, count);
	memmove(cable.rx, cable.rx + count, cable.rx_length - count);
	cable.rx_length -= count;
	*read = (DWORD)count;
	stub_unlock();
	return FT_OK;
}

FT_STATUS FT_SetBaudRate(FT_HANDLE handle, DWORD baud)
{
	FT_STATUS status = FT_OK;
	stub_lock();
	if (!valid(handle))
		status = FT_INVALID_HANDLE;
	else if (baud < 300 || baud > 3000000)
		status = FT_INVALID_BAUD_RATE;
	else
		cable.baud = baud;
	stub_unlock();
	return status;
}

FT_STATUS FT_SetDataCharacteristics(FT_HANDLE handle, UCHAR bits, UCHAR stop, UCHAR parity)
{
	FT_STATUS status = FT_OK;
	stub_lock();
	if (!valid(handle))
		status = FT_INVALID_HANDLE;
	else if ((bits != 7 && bits != 8) || (stop != 0 && stop != 2) || parity > 4)
		status = FT_INVALID_PARAMETER;
	else {
		cable.bits = bits;
		cable.stop = stop;
		cable.parity = parity;
	}
	stub_unlock();
	return status;
}

FT_STATUS FT_SetTimeouts(FT_HANDLE handle, DWORD read_timeout, DWORD write_timeout)
{
	FT_STATUS status = FT_OK;
	stub_lock();
	if (!valid(handle))
		status = FT_INVALID_HANDLE;
	else {
		cable.read_timeout = read_timeout;
		cable.write_timeout = write_timeout;
	}
	stub_unlock();
	return status;
}

static int eeprom_header(const FT_PROGRAM_DATA *data)
{
	return data && data->Signature1 == 0 && data->Signature2 == 0xFFFFFFFF;
}

FT_STATUS FT_EE_Read(FT_HANDLE handle, FT_PROGRAM_DATA *data)
{
	FT_STATUS status = FT_OK;
	stub_lock();
	if (!valid(handle))
		status = FT_INVALID_HANDLE;
	else if (!eeprom_header(data))
		status = FT_INVALID_PARAMETER;
	else {
		data->VendorId = eeprom.vid;
		data->ProductId = eeprom.pid;
		if (data->Manufacturer)
			copy_string(data->Manufacturer, 32, eeprom.manufacturer);
		if (data->ManufacturerId)
			copy_string(data->ManufacturerId, 16, eeprom.manufacturer_id);
		if (data->Description)
			copy_string(data->Description, 64, eeprom.description);
		if (data->SerialNumber)
			copy_string(data->SerialNumber, 16, eeprom.serial);
		data->MaxPower = eeprom.max_power;
		data->PnP = eeprom.pnp;
		data->SelfPowered = eeprom.self_powered;
		data->RemoteWakeup = eeprom.remote_wakeup;
		if (data->Version >= 2) {
			data->UseExtOsc = eeprom.ext_osc;
			data->HighDriveIOs = eeprom.high_drive;
			data->EndpointSize = eeprom.endpoint_size;
			data->PullDownEnableR = eeprom.pull_down;
			data->SerNumEnableR = eeprom.serial_enable;
			data->InvertTXD = (eeprom.invert >> 0) & 1;
			data->InvertRXD = (eeprom.invert >> 1) & 1;
			data->InvertRTS = (eeprom.invert >> 2) & 1;
			data->InvertCTS = (eeprom.invert >> 3) & 1;
			data->InvertDTR = (eeprom.invert >> 4) & 1;
			data->InvertDSR = (eeprom.invert >> 5) & 1;
			data->InvertDCD = (eeprom.invert >> 6) & 1;
			data->InvertRI = (eeprom.invert >> 7) & 1;
			data->Cbus0 = eeprom.cbus[0];
			data->Cbus1 = eeprom.cbus[1];
			data->Cbus2 = eeprom.cbus[2];
			data->Cbus3 = eeprom.cbus[3];
			data->Cbus4 = eeprom.cbus[4];
			data->RIsD2XX = eeprom.d2xx;
		}
	}
	stub_unlock();
	return status;
}

/* the new identity shows in the device list from the next FT_CreateDeviceInfoList on */
FT_STATUS FT_EE_Program(FT_HANDLE handle, FT_PROGRAM_DATA *data)
{
	FT_STATUS status = FT_OK;
	stub_lock();
	if (!valid(handle))
		status = FT_INVALID_HANDLE;
	else if (!eeprom_header(data))
		status = FT_INVALID_PARAMETER;
	else {
		eeprom.vid = data->VendorId;
		eeprom.pid = data->ProductId;
		copy_string(eeprom.manufacturer, sizeof(eeprom.manufacturer), data->Manufacturer);
		copy_string(eeprom.manufacturer_id, sizeof(eeprom.manufacturer_id), data->ManufacturerId);
		copy_string(eeprom.description, sizeof(eeprom.description), data->Description);
		copy_string(eeprom.serial, sizeof(eeprom.serial), data->SerialNumber);
		eeprom.max_power = data->MaxPower;
		eeprom.pnp = data->PnP;
		eeprom.self_powered = data->SelfPowered;
		eeprom.remote_wakeup = data->RemoteWakeup;
		if (data->Version >= 2) {
			eeprom.ext_osc = data->UseExtOsc;
			eeprom.high_drive = data->HighDriveIOs;
			eeprom.endpoint_size = data->EndpointSize;
			eeprom.pull_down = data->PullDownEnableR;
			eeprom.serial_enable = data->SerNumEnableR;
			eeprom.invert = (UCHAR)((data->InvertTXD ? 1 : 0) | (data->InvertRXD ? 2 : 0) |
				(data->InvertRTS ? 4 : 0) | (data->InvertCTS ? 8 : 0) | (data->InvertDTR ? 16 : 0) |
				(data->InvertDSR ? 32 : 0) | (data->InvertDCD ? 64 : 0) | (data->InvertRI ? 128 : 0));
			eeprom.cbus[0] = data->Cbus0;
			eeprom.cbus[1] = data->Cbus1;
			eeprom.cbus[2] = data->Cbus2;
			eeprom.cbus[3] = data->Cbus3;
			eeprom.cbus[4] = data->Cbus4;
			eeprom.d2xx = data->RIsD2XX;
		}
	}
	stub_unlock();
	return status;
}
