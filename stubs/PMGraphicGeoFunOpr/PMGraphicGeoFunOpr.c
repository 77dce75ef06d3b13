/*
 * Stand-in for the maker's native library PMGraphicGeoFunOpr.dll, which cannot be had. It
 * exports the eight functions that src/Data/CBimDataSetInterface.cs imports, and it decodes a
 * stand-in buffer format, not the maker's: UTF-8 text, the first line the tab-separated field
 * names, each further line one row of tab-separated cells (empty lines are skipped, a trailing
 * '\r' is dropped). Tables are addressed by small integer handles (1, 2, ...); rows are 1-based.
 * Build: gcc -shared -fPIC -O2 -o libPMGraphicGeoFunOpr.so PMGraphicGeoFunOpr.c
 * Functions returning int give 0 on success and -1 on error; VectorParmDataSet_Buf2TablePtr gives
 * the handle (pointer-sized, as the import declares it) or 0.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    char *pText;      /* copy of the buffer, cut into cells in place */
    int iFieldCount;
    int iRowCount;
    char **ppCell;    /* (iRowCount + 1) * iFieldCount cells; row 0 holds the field names */
} PMTable;

static PMTable **g_ppTable = NULL;
static int g_iTableCount = 0;
/* the finalizer thread frees tables while the import thread decodes */
static pthread_mutex_t g_Mutex = PTHREAD_MUTEX_INITIALIZER;

static void FreeTable(PMTable *pTable)
{
    if (NULL != pTable)
    {
        free(pTable->ppCell);
        free(pTable->pText);
        free(pTable);
    }
}

static PMTable *GetTable(intptr_t iHandle)
{
    PMTable *pTable = NULL;
    pthread_mutex_lock(&g_Mutex);
    if (iHandle > 0 && iHandle <= g_iTableCount)
    {
        pTable = g_ppTable[iHandle - 1];
    }
    pthread_mutex_unlock(&g_Mutex);
    return pTable;
}

/* Cuts one line into cells (ppCell NULL: only counts); returns the cell count, or -1 if
   iFieldCount >= 0 and the count differs from it. */
static int SplitLine(char *pLine, char **ppCell, int iFieldCount)
{
    int iCount = 0;
    char *p = pLine;
    for (;;)
    {
        char *pTab = strchr(p, '\t');
        if (iFieldCount >= 0 && iCount >= iFieldCount)
        {
            return -1;
        }
        if (NULL != ppCell)
        {
            ppCell[iCount] = p;
        }
        iCount++;
        if (NULL == pTab)
        {
            break;
        }
        if (NULL != ppCell)
        {
            *pTab = '\0';
        }
        p = pTab + 1;
    }
    if (iFieldCount >= 0 && iCount != iFieldCount)
    {
        return -1;
    }
    return iCount;
}

static PMTable *DecodeTable(const char *pBuf, int64_t lBufSize)
{
    if (NULL == pBuf || lBufSize <= 0 || NULL != memchr(pBuf, '\0', (size_t)lBufSize))
    {
        return NULL;
    }
    PMTable *pTable = calloc(1, sizeof(PMTable));
    char *pText = malloc((size_t)lBufSize + 1);
    if (NULL == pTable || NULL == pText)
    {
        free(pTable);
        free(pText);
        return NULL;
    }
    memcpy(pText, pBuf, (size_t)lBufSize);
    pText[lBufSize] = '\0';
    pTable->pText = pText;

    /* cut into lines, drop '\r', count the non-empty ones */
    int iLineCount = 0;
    char *pLine = pText;
    while (NULL != pLine)
    {
        char *pEnd = strchr(pLine, '\n');
        if (NULL != pEnd)
        {
            *pEnd = '\0';
        }
        size_t iLen = strlen(pLine);
        if (iLen > 0 && '\r' == pLine[iLen - 1])
        {
            pLine[iLen - 1] = '\0';
        }
        if ('\0' != pLine[0])
        {
            iLineCount++;
        }
        pLine = (NULL != pEnd) ? pEnd + 1 : NULL;
    }
    if (0 == iLineCount)
    {
        FreeTable(pTable);
        return NULL;
    }

    char *pEndText = pText + lBufSize;
    int iRow = 0;
    char *pNext = NULL;
    for (pLine = pText; pLine < pEndText; pLine = pNext)
    {
        /* the next line is found before the tabs of this one are cut */
        pNext = pLine + strlen(pLine) + 1;
        if ('\0' == pLine[0])
        {
            continue;
        }
        if (0 == iRow)
        {
            pTable->iFieldCount = SplitLine(pLine, NULL, -1);
            pTable->iRowCount = iLineCount - 1;
            pTable->ppCell = malloc(sizeof(char *) * (size_t)iLineCount * (size_t)pTable->iFieldCount);
            if (NULL == pTable->ppCell)
            {
                FreeTable(pTable);
                return NULL;
            }
        }
        if (SplitLine(pLine, pTable->ppCell + (size_t)iRow * (size_t)pTable->iFieldCount, pTable->iFieldCount) < 0)
        {
            FreeTable(pTable);
            return NULL;
        }
        iRow++;
    }
    return pTable;
}

static char *CopyString(const char *pText)
{
    size_t iLen = strlen(pText) + 1;
    char *pCopy = malloc(iLen);
    if (NULL != pCopy)
    {
        memcpy(pCopy, pText, iLen);
    }
    return pCopy;
}

/* Decodes a packed table; returns its handle, or 0 for a null, empty or malformed buffer
   (a row whose cell count differs from the header's). */
intptr_t VectorParmDataSet_Buf2TablePtr(const char *pBuf, int64_t lBufSize)
{
    PMTable *pTable = DecodeTable(pBuf, lBufSize);
    if (NULL == pTable)
    {
        return 0;
    }
    int iHandle = 0;
    pthread_mutex_lock(&g_Mutex);
    for (int i = 0; i < g_iTableCount; i++)
    {
        if (NULL == g_ppTable[i])
        {
            iHandle = i + 1;
            break;
        }
    }
    if (0 == iHandle)
    {
        PMTable **ppNew = realloc(g_ppTable, sizeof(PMTable *) * (size_t)(g_iTableCount + 1));
        if (NULL != ppNew)
        {
            g_ppTable = ppNew;
            g_iTableCount++;
            iHandle = g_iTableCount;
        }
    }
    if (0 != iHandle)
    {
        g_ppTable[iHandle - 1] = pTable;
    }
    pthread_mutex_unlock(&g_Mutex);
    if (0 == iHandle)
    {
        FreeTable(pTable);
    }
    return iHandle;
}

int DataSet_FieldCount(intptr_t iTable, int *pFieldCount)
{
    PMTable *pTable = GetTable(iTable);
    if (NULL == pTable || NULL == pFieldCount)
    {
        return -1;
    }
    *pFieldCount = pTable->iFieldCount;
    return 0;
}

/* *ppFieldName gets a copy to free with String_FreeMem, or NULL on error. */
int DataSet_FieldName(intptr_t iTable, int iCol, char **ppFieldName)
{
    PMTable *pTable = GetTable(iTable);
    if (NULL == ppFieldName)
    {
        return -1;
    }
    *ppFieldName = NULL;
    if (NULL == pTable || iCol < 0 || iCol >= pTable->iFieldCount)
    {
        return -1;
    }
    *ppFieldName = CopyString(pTable->ppCell[iCol]);
    return NULL == *ppFieldName ? -1 : 0;
}

int DataSet_RowCount(intptr_t iTable, int *pRowCount)
{
    PMTable *pTable = GetTable(iTable);
    if (NULL == pTable || NULL == pRowCount)
    {
        return -1;
    }
    *pRowCount = pTable->iRowCount;
    return 0;
}

/* iRow is 1-based. *ppCellValue gets a copy to free with String_FreeMem, or NULL on error. */
int DataSet_CellValue(intptr_t iTable, int iCol, int iRow, char **ppCellValue)
{
    PMTable *pTable = GetTable(iTable);
    if (NULL == ppCellValue)
    {
        return -1;
    }
    *ppCellValue = NULL;
    if (NULL == pTable || iCol < 0 || iCol >= pTable->iFieldCount || iRow < 1 || iRow > pTable->iRowCount)
    {
        return -1;
    }
    *ppCellValue = CopyString(pTable->ppCell[(size_t)iRow * (size_t)pTable->iFieldCount + (size_t)iCol]);
    return NULL == *ppCellValue ? -1 : 0;
}

/* Frees a table; handle 0 (never decoded) and unknown handles give -1 and change nothing. */
int DataSet_FreeMem(intptr_t iTable)
{
    PMTable *pTable = NULL;
    pthread_mutex_lock(&g_Mutex);
    if (iTable > 0 && iTable <= g_iTableCount)
    {
        pTable = g_ppTable[iTable - 1];
        g_ppTable[iTable - 1] = NULL;
    }
    pthread_mutex_unlock(&g_Mutex);
    if (NULL == pTable)
    {
        return -1;
    }
    FreeTable(pTable);
    return 0;
}

int String_FreeMem(char *pString)
{
    free(pString);
    return 0;
}

/* *ppText gets the buffer's text (to free with String_FreeMem); a null or empty buffer, or one
   holding a NUL byte, gives -1 and NULL. */
int VectorInfoBuf_String(const char *pBuf, int64_t lBufSize, char **ppText)
{
    if (NULL == ppText)
    {
        return -1;
    }
    *ppText = NULL;
    if (NULL == pBuf || lBufSize <= 0 || NULL != memchr(pBuf, '\0', (size_t)lBufSize))
    {
        return -1;
    }
    char *pText = malloc((size_t)lBufSize + 1);
    if (NULL == pText)
    {
        return -1;
    }
    memcpy(pText, pBuf, (size_t)lBufSize);
    pText[lBufSize] = '\0';
    *ppText = pText;
    return 0;
}
