/* Stands in for user32.dll's GetSystemMetrics, for the two metrics JaldaNor asks: icon widths. */
#define SM_CXICON 11
#define SM_CXSMICON 49

/* Widths in pixels at the standard 96 dpi; any other metric is unknown here and gives 0, as
   Windows does for an unknown index. */
int GetSystemMetrics(int nIndex)
{
    switch (nIndex)
    {
        case SM_CXICON:
            return 32;
        case SM_CXSMICON:
            return 16;
        default:
            return 0;
    }
}
