/* Stand-in for the SMP side of the E-Drive module's firmware (a PTA board) on the serial cable
   of the FTDI D2XX stand-in. It is no part of the program: the real module answers these frames
   in its own firmware, which cannot run here. The FTDI core (module.h) hands it the bytes the
   host sends while the module runs its firmware; this file answers them.

   Framing, checksum and command numbers are the program's (src/SMP/SmpProtocol.cs,
   src/SMP/SMP_enums.cs, Bytes.Crc16):
     [0x05 request | 0x06 response][address][n + 1][command][n data bytes][CRC lo][CRC hi]
     CRC-16/CCITT-FALSE (poly 0x1021, init 0xFFFF, no reflection, no final xor) over the bytes
     before it.

   The module's state comes from its simulated flash: the InfoView behind the signature
   "Ann_Robbie_DEFAULT" (src/Flash/InfoView.cs) gives the versions and the identifier, and the
   settings block behind it (src/Flash/PtaSettings.cs) the module name, order number, module
   identifier (the bus address it answers on), group, rates, communication mode and the flash
   password that CMD_DISCONNECT, CMD_FLASH_MODE_SWITCH and CHANGE_USER are checked against.
   A flash word holds two bytes, the low byte first. Without an InfoView (no firmware) the
   module does not answer.

   Answers (every reply carries the request's command; an error is one data byte):
     GET_STATE             2 bytes: state flags, error (with a 5-byte request whose last byte
                           asks for the values: 14 bytes, position, velocity and current as
                           zero, then state flags and error)
     CMD_FAST_STOP         no data
     GET_CONFIG            the 44-byte module information
     GET_PARAM [254]       254, then the 252-byte PTA configuration record
     CHANGE_USER pw        3 bytes, the user type in the last one
     CMD_DISCONNECT pw     no data
     CMD_FLASH_MODE_SWITCH pw  no data, then the module enters its bootloader
     a wrong password      INFO_WRONG_PARAMETER; an unknown command INFO_UNKNOWN_COMMAND */
#include <stdlib.h>
#include <string.h>

#include "module.h"

/* frame start bytes (SmpProtocol.REQUEST_START / RESPONSE_START) */
#define REQUEST_START  0x05
#define RESPONSE_START 0x06

/* SmpCmdCode */
#define GET_STATE             0x01
#define GET_CONFIG            0x02
#define GET_PARAM             0x06
#define CHANGE_USER           0x10
#define CMD_FAST_STOP         0x11
#define CMD_DISCONNECT        0x13
#define CMD_FLASH_MODE_SWITCH 0x15

/* SmpErrorCode */
#define INFO_UNKNOWN_COMMAND  0x01
#define INFO_WRONG_PARAMETER  0x02

/* SmpParamList.SECT_CONFIG */
#define SECT_CONFIG 254

/* SmpUserType.USER_DEFAULT */
#define USER_DEFAULT 1

/* PtaConfiguration.DATA_LENGTH (Marshal.SizeOf of the record) and offsets inside it */
#define CONFIG_LENGTH      252
#define CONFIG_FLAGS       0
#define CONFIG_ID          98
#define CONFIG_GROUP       99
#define CONFIG_RS232_BAUD  100
#define CONFIG_CAN_BAUD    102
#define CONFIG_DATA_CRC    248
#define CONFIG_CRC         250

/* the InfoView: signature, then 214 bytes; offsets from the end of the signature */
#define START_SIGN          "Ann_Robbie_DEFAULT"
#define INFO_LENGTH         214
#define INFO_FIRMWARE       2
#define INFO_PROTOCOL       4
#define INFO_MODULE_ID      6
#define INFO_GROUP          7
#define INFO_BAUD_SERIAL    8
#define INFO_BAUD_CAN       10
#define INFO_COMM_MODE      12
#define INFO_MODULE_NAME    26
#define INFO_ORDER_NUMBER   34
#define INFO_PASSWORD_FLASH 98
#define INFO_IDENTIFIER     150

/* simulated flash searched for the InfoView (word addresses of the F281x/F2803x flash) */
#define FLASH_FIRST_WORD 0x3D8000u
#define FLASH_END_WORD   0x3F8000u

static unsigned char input[1024];
static int charge;

static void put16(unsigned char *p, unsigned int value)
{
	p[0] = (unsigned char)value;
	p[1] = (unsigned char)(value >> 8);
}

static unsigned int get16(const unsigned char *p)
{
	return p[0] | (p[1] << 8);
}

/* Copies the InfoView (214 bytes behind the signature) out of the flash; 0 when there is none. */
static int read_info(unsigned char *info)
{
	const char *sign = START_SIGN;
	int sign_length = (int)strlen(sign);
	unsigned int words = FLASH_END_WORD - FLASH_FIRST_WORD;
	unsigned int bytes = words * 2, i;
	unsigned char *flash = malloc(bytes);
	int found = 0;

	if (flash == NULL)
		return 0;
	for (i = 0; i < words; i++)
		put16(flash + 2 * i, module_flash_word(FLASH_FIRST_WORD + i));
	for (i = 0; i + sign_length + INFO_LENGTH <= bytes; i++)
		if (flash[i] == (unsigned char)sign[0] && memcmp(flash + i, sign, sign_length) == 0) {
			memcpy(info, flash + i + sign_length, INFO_LENGTH);
			found = 1;
			break;
		}
	free(flash);
	return found;
}

static void send_reply(unsigned char address, unsigned char command, const unsigned char *data, int length)
{
	unsigned char frame[260];
	unsigned short crc;

	frame[0] = RESPONSE_START;
	frame[1] = address;
	frame[2] = (unsigned char)(length + 1);
	frame[3] = command;
	if (length > 0)
		memcpy(frame + 4, data, length);
	crc = module_crc16(frame, length + 4);
	put16(frame + 4 + length, crc);
	module_send(frame, length + 6);
}

static void send_error(unsigned char address, unsigned char command, unsigned char error)
{
	send_reply(address, command, &error, 1);
}

/* The request's password against the flash password of the settings block (up to 14 bytes, NUL-terminated). */
static int password_matches(const unsigned char *info, const unsigned char *password, int length)
{
	int stored = 0;
	while (stored < 14 && info[INFO_PASSWORD_FLASH + stored] != 0)
		stored++;
	return stored == length && memcmp(info + INFO_PASSWORD_FLASH, password, length) == 0;
}

/* The 44-byte module information: type name, order number, firmware, protocol and hardware
   version, timestamp, identifier. */
static int module_info(const unsigned char *info, unsigned char *data)
{
	memset(data, 0, 44);
	memcpy(data, info + INFO_MODULE_NAME, 8);
	memcpy(data + 8, info + INFO_ORDER_NUMBER, 4);
	memcpy(data + 12, info + INFO_FIRMWARE, 2);
	memcpy(data + 14, info + INFO_PROTOCOL, 2);
	/* the identifier's two byte pairs are swapped, as InfoView.FirmwareIdentifier reads them */
	data[40] = info[INFO_IDENTIFIER + 2];
	data[41] = info[INFO_IDENTIFIER + 3];
	data[42] = info[INFO_IDENTIFIER];
	data[43] = info[INFO_IDENTIFIER + 1];
	return 44;
}

/* GET_PARAM [254]: the section, then the PTA configuration record built from the settings. */
static int configuration(const unsigned char *info, unsigned char *data)
{
	unsigned char *record = data + 1;
	unsigned char copy[CONFIG_LENGTH];
	unsigned int mode = get16(info + INFO_COMM_MODE) & 0x1f;

	memset(data, 0, CONFIG_LENGTH + 1);
	data[0] = SECT_CONFIG;
	record[CONFIG_FLAGS] = (unsigned char)(mode << 5);
	record[CONFIG_FLAGS + 1] = (unsigned char)(mode >> 3);
	record[CONFIG_ID] = info[INFO_MODULE_ID];
	record[CONFIG_GROUP] = info[INFO_GROUP];
	memcpy(record + CONFIG_RS232_BAUD, info + INFO_BAUD_SERIAL, 2);
	memcpy(record + CONFIG_CAN_BAUD, info + INFO_BAUD_CAN, 2);
	/* the data checksum leaves out the per-device values (PtaConfiguration.AdjustChecksums) */
	memcpy(copy, record, CONFIG_LENGTH);
	copy[CONFIG_ID] = copy[CONFIG_GROUP] = 0;
	put16(record + CONFIG_DATA_CRC, module_crc16(copy, CONFIG_LENGTH - 4));
	put16(record + CONFIG_CRC, module_crc16(record, CONFIG_LENGTH - 2));
	return CONFIG_LENGTH + 1;
}

static void answer(unsigned char address, unsigned char command, const unsigned char *request, int length)
{
	unsigned char info[INFO_LENGTH];
	unsigned char data[CONFIG_LENGTH + 1];

	if (!read_info(info) || address != info[INFO_MODULE_ID])
		return;
	switch (command) {
	case GET_STATE:
		memset(data, 0, 14);
		if (length >= 5 && request[4] != 0)
			send_reply(address, command, data, 14);
		else
			send_reply(address, command, data, 2);
		break;
	case CMD_FAST_STOP:
		send_reply(address, command, data, 0);
		break;
	case GET_CONFIG:
		send_reply(address, command, data, module_info(info, data));
		break;
	case GET_PARAM:
		if (length == 1 && request[0] == SECT_CONFIG)
			send_reply(address, command, data, configuration(info, data));
		else
			send_error(address, command, INFO_WRONG_PARAMETER);
		break;
	case CHANGE_USER:
		if (password_matches(info, request, length)) {
			data[0] = data[1] = 0;
			data[2] = USER_DEFAULT;
			send_reply(address, command, data, 3);
		} else
			send_error(address, command, INFO_WRONG_PARAMETER);
		break;
	case CMD_DISCONNECT:
	case CMD_FLASH_MODE_SWITCH:
		if (password_matches(info, request, length)) {
			send_reply(address, command, data, 0);
			if (command == CMD_FLASH_MODE_SWITCH)
				module_enter_bootloader();
		} else
			send_error(address, command, INFO_WRONG_PARAMETER);
		break;
	default:
		send_error(address, command, INFO_UNKNOWN_COMMAND);
		break;
	}
}

/* Collects the host's bytes and answers each complete request frame with a valid checksum;
   bytes before a frame and frames with a bad checksum are dropped. */
__attribute__((visibility("hidden"))) void smp_input(const unsigned char *data, int length)
{
	int start;

	while (length > 0) {
		int count = length < (int)sizeof(input) - charge ? length : (int)sizeof(input) - charge;
		memcpy(input + charge, data, count);
		charge += count;
		data += count;
		length -= count;

		for (;;) {
			int found = -1, size = 0;
			int waiting = 0;
			for (start = 0; start + 6 <= charge; start++) {
				int n;
				if (input[start] != REQUEST_START)
					continue;
				n = input[start + 2] - 1;
				if (n < 0)
					continue;
				if (start + n + 6 > charge) {
					if (!waiting)
						waiting = start + 1;
					continue;
				}
				if (get16(input + start + n + 4) != module_crc16(input + start, n + 4))
					continue;
				found = start;
				size = n + 6;
				break;
			}
			if (found < 0) {
				/* drop the bytes before the first frame still arriving, else all but the last
				   five (a frame start whose header is not complete); a full buffer goes whole */
				int drop = waiting ? waiting - 1 : (charge > 5 ? charge - 5 : 0);
				if (charge == (int)sizeof(input))
					drop = charge;
				memmove(input, input + drop, charge - drop);
				charge -= drop;
				break;
			}
			answer(input[found + 1], input[found + 3], input + found + 4, size - 6);
			memmove(input, input + found + size, charge - found - size);
			charge -= found + size;
		}
	}
}
