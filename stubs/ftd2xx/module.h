/* Stand-in for the E-Drive module's parts inside libftd2xx.so: the contract between the simulated
   module core (edrive.c) and its SMP firmware (smp_module.c). None of it is exported. */
/* core -> smp: bytes the host sent while the module runs its firmware (not in the bootloader) */
__attribute__((visibility("hidden"))) void smp_input(const unsigned char *data, int length);
/* smp -> core: queue bytes for the host to read */
void module_send(const unsigned char *data, int length);
/* smp -> core: one 16-bit word of the simulated flash at a word address (0xFFFF where erased or outside) */
unsigned short module_flash_word(unsigned int word_address);
/* smp -> core: leave the firmware and enter the bootloader (CMD_FLASH_MODE_SWITCH) */
void module_enter_bootloader(void);
/* smp -> core: CRC-16/CCITT-FALSE of the bytes, as Bytes.Crc16 */
unsigned short module_crc16(const unsigned char *data, int length);
