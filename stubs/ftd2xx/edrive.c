/* Stand-in for the E-Drive module behind the SELVINEX cable (TI C2000 F281x or F28035 with its
   boot ROM, the maker's flash bootloader and its firmware), simulated inside libftd2xx.so. It does
   the work on the bytes the host writes (FT_Write) and queues its answers (FT_Read).

   Environment variables (read when the cable is opened):
     FTD2XX_MODULE_FILE   module image file. Unset, or no such file: no module is connected,
                          nothing answers. Else the module starts from the file (what a short or
                          empty file lacks reads as erased: an empty file is a blank, raw module)
                          and writes its flash back there after every erase and program.
                          Layout: the flash words from the lowest sector address up (F281x
                          0x3D8000-0x3F7FFF, the same as a raw 256 KiB image; F28035
                          0x3E8000-0x3F7FFF), then the 1024 OTP words from 0x3D7800, all 16-bit
                          little-endian. The module restarts (runs its firmware) when the file was
                          changed by someone else, or a variable changed.
     FTD2XX_MODULE_CPU    F281x (default) or F28035: sector table, CPU type and revision.

   States. Firmware (at start and after Abort): the host's bytes go to smp_input() (smp_module.c),
   except a write of the lone autobaud byte 'S', which resets the module into its boot ROM (as the
   boot jumper and a reset would). Boot ROM: answers 'S' - echo when the OTP area (50 words at
   0x3D7800) is programmed, the banner "SELVINEX" when it is blank (raw board) - then echoes and
   loads a TI SCI boot table (key 0x08AA, 8 reserved words, entry point, blocks, 0 terminator) and
   starts the bootloader, which answers 'S' the same way and then the FlashProtocol commands
   (framing: src/Flash/FlashProtocol.cs). module_enter_bootloader() (CMD_FLASH_MODE_SWITCH) enters
   the boot ROM. A lone 'S' written to the bootloader between commands also restarts the boot ROM.
   Bytes of a frame that stay incomplete for over a second are dropped. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>

#include "edrive.h"
#include "module.h"

#define OTP_ADDRESS 0x3D7800u
#define OTP_WORDS 1024u
#define OTP_AREA_WORDS 50u	/* OtpArea: 100 bytes */
#define HEADER_LENGTH 10
#define BLOCK_WORDS 64
#define ACK 0x0006
#define NAK 0x0015
#define BOOTLOADER_VERSION 0x00000100u	/* 1.0 */

enum { CMD_ERASE = 1, CMD_PROGRAM, CMD_ABORT, CMD_GET_MEMORY, CMD_GET_CPU_TYPE, CMD_GET_VERSION_SELVINEX,
	CMD_GET_VERSION_TI, CMD_GET_ERROR_INFO, CMD_GET_HARDWARE_ID, CMD_GET_CPU_COUNT };

enum state { ABSENT, FIRMWARE, ROM_AUTOBAUD, ROM_TABLE, BOOT_AUTOBAUD, BOOT_COMMAND, BOOT_DATA };

/* sector tables of src/Flash/FlashProgram.cs: address, length in words (sector A first) */
static const unsigned int sectors_f281x[][2] = {
	{ 0x3F6000, 0x2000 }, { 0x3F4000, 0x2000 }, { 0x3F0000, 0x4000 }, { 0x3EC000, 0x4000 },
	{ 0x3E8000, 0x4000 }, { 0x3E4000, 0x4000 }, { 0x3E0000, 0x4000 }, { 0x3DC000, 0x4000 },
	{ 0x3DA000, 0x2000 }, { 0x3D8000, 0x2000 } };
static const unsigned int sectors_f28035[][2] = {
	{ 0x3F6000, 0x2000 }, { 0x3F4000, 0x2000 }, { 0x3F2000, 0x2000 }, { 0x3F0000, 0x2000 },
	{ 0x3EE000, 0x2000 }, { 0x3EC000, 0x2000 }, { 0x3EA000, 0x2000 }, { 0x3E8000, 0x2000 } };

static struct {
	enum state state;
	/* configuration it was loaded with */
	char file[4096];
	int f28035;
	struct stat seen;	/* the file as last read or written (st_size -1: absent) */
	/* processor */
	const unsigned int (*sectors)[2];
	int sector_count;
	unsigned int flash_base, flash_words;
	unsigned short *flash;
	unsigned short otp[OTP_WORDS];
	/* bytes of an incomplete frame (header or data block) */
	unsigned char frame[4 + 2 * BLOCK_WORDS];
	int frame_length;
	long long last_byte;
	/* boot table: bytes received, current word, field and words left in it */
	long table_bytes;
	unsigned short word;
	int field, left;
	/* program command in progress */
	unsigned int program_address, program_words, program_done;
	int program_ok;
	unsigned short sequence;	/* of the next data block, 1 when the bootloader starts */
} m;

static long long now_ms(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return (long long)t.tv_sec * 1000 + t.tv_nsec / 1000000;
}

static void enter(enum state state)
{
	m.state = state;
	m.frame_length = 0;
	m.table_bytes = 0;
	m.field = 0;
	m.left = 0;
	if (state == BOOT_AUTOBAUD)
		m.sequence = 1;
}

/* CRC-16/CCITT-FALSE, as Bytes.Crc16 */
STUB_INTERNAL unsigned short module_crc16(const unsigned char *data, int length)
{
	unsigned short crc = 0xFFFF;
	int i, bit;
	for (i = 0; i < length; i++) {
		crc ^= (unsigned short)(data[i] << 8);
		for (bit = 0; bit < 8; bit++)
			crc = (crc & 0x8000) ? (unsigned short)((crc << 1) ^ 0x1021) : (unsigned short)(crc << 1);
	}
	return crc;
}

static unsigned short get16(const unsigned char *p)
{
	return (unsigned short)(p[0] | p[1] << 8);
}

static void put16(unsigned char *p, unsigned int value)
{
	p[0] = (unsigned char)value;
	p[1] = (unsigned char)(value >> 8);
}

/* the word cell at a word address: flash or OTP, else null */
static unsigned short *cell(unsigned int address)
{
	if (address >= m.flash_base && address - m.flash_base < m.flash_words)
		return &m.flash[address - m.flash_base];
	if (address >= OTP_ADDRESS && address - OTP_ADDRESS < OTP_WORDS)
		return &m.otp[address - OTP_ADDRESS];
	return 0;
}

/* the words address .. address + count - 1 all lie in the flash or all in the OTP */
static int range_valid(unsigned int address, unsigned int count)
{
	if (address >= m.flash_base && address - m.flash_base + (unsigned long)count <= m.flash_words)
		return 1;
	return address >= OTP_ADDRESS && address - OTP_ADDRESS + (unsigned long)count <= OTP_WORDS;
}

static int otp_programmed(void)
{
	unsigned int i;
	for (i = 0; i < OTP_AREA_WORDS; i++)
		if (m.otp[i] != 0xFFFF)
			return 1;
	return 0;
}

static void stat_file(struct stat *s)
{
	if (stat(m.file, s) != 0) {
		memset(s, 0, sizeof(*s));
		s->st_size = -1;
	}
}

static int same_file(const struct stat *a, const struct stat *b)
{
	return a->st_size == b->st_size && a->st_mtim.tv_sec == b->st_mtim.tv_sec &&
		a->st_mtim.tv_nsec == b->st_mtim.tv_nsec && a->st_ino == b->st_ino;
}

static void save(void)
{
	FILE *f = fopen(m.file, "wb");
	unsigned char pair[2];
	unsigned int i;
	if (!f)
		return;
	for (i = 0; i < m.flash_words + OTP_WORDS; i++) {
		put16(pair, i < m.flash_words ? m.flash[i] : m.otp[i - m.flash_words]);
		fwrite(pair, 1, 2, f);
	}
	fclose(f);
	stat_file(&m.seen);
}

static void load(void)
{
	FILE *f;
	unsigned char pair[2];
	unsigned int i;
	m.sectors = m.f28035 ? sectors_f28035 : sectors_f281x;
	m.sector_count = m.f28035 ? 8 : 10;
	m.flash_base = m.sectors[m.sector_count - 1][0];
	m.flash_words = m.sectors[0][0] + m.sectors[0][1] - m.flash_base;
	free(m.flash);
	m.flash = malloc(m.flash_words * sizeof(unsigned short));
	for (i = 0; i < m.flash_words; i++)
		m.flash[i] = 0xFFFF;
	for (i = 0; i < OTP_WORDS; i++)
		m.otp[i] = 0xFFFF;
	f = fopen(m.file, "rb");
	if (f) {
		for (i = 0; i < m.flash_words + OTP_WORDS && fread(pair, 1, 2, f) == 2; i++)
			*(i < m.flash_words ? &m.flash[i] : &m.otp[i - m.flash_words]) = get16(pair);
		fclose(f);
	}
	stat_file(&m.seen);
	enter(FIRMWARE);
}

void edrive_power(void)
{
	const char *file = getenv("FTD2XX_MODULE_FILE");
	const char *cpu = getenv("FTD2XX_MODULE_CPU");
	int f28035 = cpu && strcasecmp(cpu, "F28035") == 0;
	struct stat now;
	snprintf(m.file, sizeof(m.file), "%s", file ? file : "");
	stat_file(&now);
	if (now.st_size < 0) {
		m.state = ABSENT;
		return;
	}
	if (m.state != ABSENT && f28035 == m.f28035 && same_file(&now, &m.seen))
		return;
	m.f28035 = f28035;
	load();
}

static void autobaud(void)
{
	if (otp_programmed())
		module_send((const unsigned char *)"S", 1);
	else
		module_send((const unsigned char *)"SELVINEX", 8);
}

/* one byte of the TI SCI boot table (8-bit, words LSB first); the ROM echoes each byte */
static void table_byte(unsigned char byte)
{
	module_send(&byte, 1);
	if (m.table_bytes++ % 2 == 0) {
		m.word = byte;
		return;
	}
	m.word |= (unsigned short)(byte << 8);
	switch (m.field) {
	case 0:	/* key */
		if (m.word != 0x08AA) {
			enter(FIRMWARE);
			return;
		}
		m.field = 1;
		m.left = 8;
		break;
	case 1:	/* reserved words */
		if (--m.left == 0) {
			m.field = 2;
			m.left = 2;
		}
		break;
	case 2:	/* entry point, high word first */
		if (--m.left == 0)
			m.field = 3;
		break;
	case 3:	/* block size in words, 0 ends the table */
		if (m.word == 0) {
			enter(BOOT_AUTOBAUD);
			return;
		}
		m.field = 4;
		m.left = 2 + m.word;	/* address (2 words), then the data words, loaded into RAM */
		break;
	case 4:
		if (--m.left == 0)
			m.field = 3;
		break;
	}
}

static void acknowledge(unsigned int code, unsigned int value, unsigned int status)
{
	unsigned char ack[6];
	put16(ack, code);
	put16(ack + 2, value);
	put16(ack + 4, status);
	module_send(ack, 6);
}

/* ACK, then the payload and its CRC */
static void answer(unsigned int code, unsigned int count, const unsigned char *payload, int length)
{
	unsigned char *reply = malloc(6 + length + 2);
	put16(reply, code);
	put16(reply + 2, count);
	put16(reply + 4, ACK);
	memcpy(reply + 6, payload, length);
	put16(reply + 6 + length, module_crc16(payload, length));
	module_send(reply, 6 + length + 2);
	free(reply);
}

static void header(const unsigned char *frame)
{
	unsigned int code = get16(frame), count = get16(frame + 6), i;
	unsigned int argument = get16(frame + 2) | (unsigned int)get16(frame + 4) << 16;
	unsigned char payload[4], *memory;
	if (module_crc16(frame, 8) != get16(frame + 8)) {
		acknowledge(code, count, NAK);
		return;
	}
	switch (code) {
	case CMD_ERASE:
		if (argument == 0 || (argument >> m.sector_count) != 0 || count != 0) {
			acknowledge(code, count, NAK);
			return;
		}
		acknowledge(code, count, ACK);
		for (i = 0; i < (unsigned int)m.sector_count; i++)
			if (argument & (1u << i)) {
				unsigned int w;
				for (w = 0; w < m.sectors[i][1]; w++)
					*cell(m.sectors[i][0] + w) = 0xFFFF;
			}
		save();
		acknowledge(code, count, ACK);
		return;
	case CMD_PROGRAM:
		if (!range_valid(argument, count)) {
			acknowledge(code, count, NAK);
			return;
		}
		acknowledge(code, count, ACK);
		m.program_address = argument;
		m.program_words = count;
		m.program_done = 0;
		m.program_ok = 1;
		if (count == 0)
			acknowledge(code, count, ACK);
		else
			enter(BOOT_DATA);
		return;
	case CMD_ABORT:
		enter(FIRMWARE);
		return;
	case CMD_GET_MEMORY:
		if (!range_valid(argument, count)) {
			acknowledge(code, count, NAK);
			return;
		}
		memory = malloc(2 * count + 1);
		for (i = 0; i < count; i++)
			put16(memory + 2 * i, *cell(argument + i));
		answer(code, count, memory, 2 * count);
		free(memory);
		return;
	case CMD_GET_CPU_TYPE:
		put16(payload, m.f28035 ? 191 : 2);
		put16(payload + 2, m.f28035 ? 1 : 3);	/* silicon revision A / C */
		answer(code, count, payload, 4);
		return;
	case CMD_GET_VERSION_SELVINEX:
		put16(payload, BOOTLOADER_VERSION & 0xFFFF);
		put16(payload + 2, BOOTLOADER_VERSION >> 16);
		answer(code, count, payload, 4);
		return;
	case CMD_GET_HARDWARE_ID:
		put16(payload, m.otp[2]);	/* OtpArea.BoardVersion, 0xFFFF when blank */
		answer(code, count, payload, 2);
		return;
	case CMD_GET_CPU_COUNT:
		put16(payload, 1);
		answer(code, count, payload, 2);
		return;
	default:
		acknowledge(code, count, NAK);
		return;
	}
}

/* one Program data block: sequence number, words, CRC; programming only clears bits */
static void block(const unsigned char *frame, int length)
{
	unsigned short sequence = get16(frame);
	int words = (length - 4) / 2, i;
	if (module_crc16(frame, length - 2) != get16(frame + length - 2) || sequence != m.sequence) {
		acknowledge(CMD_PROGRAM, sequence, NAK);
		if (m.program_done)
			save();
		enter(BOOT_COMMAND);
		return;
	}
	for (i = 0; i < words; i++) {
		unsigned short data = get16(frame + 2 + 2 * i);
		unsigned short *word = cell(m.program_address + m.program_done + i);
		*word &= data;
		if (*word != data)
			m.program_ok = 0;
	}
	m.program_done += words;
	m.sequence++;
	acknowledge(CMD_PROGRAM, sequence, ACK);
	if (m.program_done == m.program_words) {
		save();
		acknowledge(CMD_PROGRAM, m.program_words, m.program_ok ? ACK : NAK);
		enter(BOOT_COMMAND);
	}
}

void edrive_receive(const unsigned char *data, int length)
{
	int i;
	long long now = now_ms();
	if (m.state == ABSENT || length <= 0)
		return;
	if (now - m.last_byte > 1000) {
		if (m.state == BOOT_DATA)
			enter(BOOT_COMMAND);
		else if (m.state == ROM_TABLE && m.table_bytes)
			enter(ROM_AUTOBAUD);
		m.frame_length = 0;
	}
	m.last_byte = now;
	if (length == 1 && data[0] == 'S') {
		switch (m.state) {
		case FIRMWARE:
		case BOOT_COMMAND:
			if (m.frame_length)
				break;
			/* fall through */
		case ROM_AUTOBAUD:
			enter(ROM_TABLE);
			autobaud();
			return;
		case ROM_TABLE:
			if (m.table_bytes)
				break;
			autobaud();
			return;
		case BOOT_AUTOBAUD:
			autobaud();
			enter(BOOT_COMMAND);
			return;
		default:
			break;
		}
	}
	for (i = 0; i < length; i++) {
		switch (m.state) {
		case FIRMWARE:
			smp_input(data + i, length - i);
			return;
		case ROM_TABLE:
			table_byte(data[i]);
			break;
		case BOOT_COMMAND:
			m.frame[m.frame_length++] = data[i];
			if (m.frame_length == HEADER_LENGTH) {
				m.frame_length = 0;
				header(m.frame);
			}
			break;
		case BOOT_DATA: {
			unsigned int left = m.program_words - m.program_done;
			int size = 4 + 2 * (left < BLOCK_WORDS ? (int)left : BLOCK_WORDS);
			m.frame[m.frame_length++] = data[i];
			if (m.frame_length == size) {
				m.frame_length = 0;
				block(m.frame, size);
			}
			break;
		}
		default:	/* waiting for the autobaud byte, or absent */
			break;
		}
	}
}

STUB_INTERNAL unsigned short module_flash_word(unsigned int word_address)
{
	unsigned short *word, value = 0xFFFF;
	stub_lock();
	if (m.state != ABSENT && (word = cell(word_address)))
		value = *word;
	stub_unlock();
	return value;
}

STUB_INTERNAL void module_enter_bootloader(void)
{
	stub_lock();
	if (m.state != ABSENT)
		enter(ROM_AUTOBAUD);
	stub_unlock();
}
