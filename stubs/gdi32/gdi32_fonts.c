/* Stand-in for the Windows gdi32.dll entry AddFontMemResourceEx, for running Firmware Manager under
   mono on Linux. Mono maps gdi32.dll to libgdiplus, which lacks this entry, so the call in
   SelvinexGraphics.LoadFont would throw EntryPointNotFoundException. FirmwareManager.exe.config
   (beside the exe) sends only this entry here. Under mono the font reaches the text drawing through
   PrivateFontCollection.AddMemoryFont (libgdiplus) alone, so this stand-in registers nothing: it
   reports the one font of the file as added and returns a non-zero handle, as Windows does on success.

   Build: gcc -shared -fPIC -o libselvinexgdi.so stubs/gdi32/gdi32_fonts.c (all C files in stubs/gdi32) */

/* HANDLE AddFontMemResourceEx(PVOID pFileView, DWORD cjSize, PVOID pvResrved, DWORD *pNumFonts) */
void *AddFontMemResourceEx(void *pFileView, unsigned int cjSize, void *pvResrved, unsigned int *pNumFonts)
{
	static int handle;
	(void)pFileView, (void)cjSize, (void)pvResrved;
	*pNumFonts = 1;
	return &handle;
}
