/*
 * Stand-in for Windows' MAPI32.DLL (Simple MAPI), which this machine lacks, and for the mail
 * program it would open. MapiMailMessage calls MAPISendMail from MAPI32.DLL; the build compiles
 * this file into libMAPI32.DLL.so beside CSampler_Pro.exe, which is where Mono looks for that
 * name. It reads the message it is handed (Simple MAPI's public structures), writes it as a plain
 * text message into the folder named by CSAMPLER_MAIL_DIR, or else ~/Mail, prints the same text
 * on standard output, and answers SUCCESS_SUCCESS, as a mail program that opened the new message
 * would.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef uint32_t ULONG;
typedef uintptr_t ULONG_PTR;
typedef ULONG_PTR LHANDLE;
typedef ULONG FLAGS;

typedef struct {
    ULONG ulReserved;
    ULONG ulRecipClass;
    char *lpszName;
    char *lpszAddress;
    ULONG ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    ULONG ulReserved;
    ULONG flFlags;
    ULONG nPosition;
    char *lpszPathName;
    char *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    ULONG ulReserved;
    char *lpszSubject;
    char *lpszNoteText;
    char *lpszMessageType;
    char *lpszDateReceived;
    char *lpszConversationID;
    FLAGS flFlags;
    MapiRecipDesc *lpOriginator;
    ULONG nRecipCount;
    MapiRecipDesc *lpRecips;
    ULONG nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2

static const char *s(const char *t) { return t ? t : ""; }

static void escribe(FILE *f, const MapiMessage *m)
{
    static const char *clases[] = { "From", "To", "Cc", "Bcc" };
    ULONG i;

    fprintf(f, "Subject: %s\n", s(m->lpszSubject));
    for (i = 0; i < m->nRecipCount; i++) {
        const MapiRecipDesc *r = &m->lpRecips[i];
        const char *clase = r->ulRecipClass < 4 ? clases[r->ulRecipClass] : "To";
        if (r->lpszAddress)
            fprintf(f, "%s: %s <%s>\n", clase, s(r->lpszName), r->lpszAddress);
        else
            fprintf(f, "%s: %s\n", clase, s(r->lpszName));
    }
    for (i = 0; i < m->nFileCount; i++) {
        const MapiFileDesc *a = &m->lpFiles[i];
        fprintf(f, "Attachment: %s", s(a->lpszPathName));
        if (a->lpszFileName)
            fprintf(f, " (%s)", a->lpszFileName);
        fprintf(f, "\n");
    }
    fprintf(f, "\n%s\n", s(m->lpszNoteText));
}

ULONG MAPISendMail(LHANDLE lhSession, ULONG_PTR ulUIParam, MapiMessage *lpMessage, FLAGS flFlags, ULONG ulReserved)
{
    static unsigned contador = 0;
    char carpeta[4096], archivo[4200];
    const char *dir = getenv("CSAMPLER_MAIL_DIR");
    FILE *f;

    (void)lhSession; (void)ulUIParam; (void)flFlags; (void)ulReserved;
    if (lpMessage == NULL)
        return MAPI_E_FAILURE;

    if (dir && *dir)
        snprintf(carpeta, sizeof carpeta, "%s", dir);
    else
        snprintf(carpeta, sizeof carpeta, "%s/Mail", s(getenv("HOME")));
    if (mkdir(carpeta, 0755) != 0 && errno != EEXIST)
        return MAPI_E_FAILURE;

    snprintf(archivo, sizeof archivo, "%s/mensaje-%ld-%d-%u.eml", carpeta, (long)time(NULL), (int)getpid(), contador++);
    f = fopen(archivo, "w");
    if (f == NULL)
        return MAPI_E_FAILURE;
    escribe(f, lpMessage);
    fclose(f);

    printf("[MAPI32 stand-in] new message %s\n", archivo);
    escribe(stdout, lpMessage);
    fflush(stdout);
    return SUCCESS_SUCCESS;
}
