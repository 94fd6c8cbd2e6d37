/*
 * Enumerations for menus, pages, scanning types and waste processing. None has explicit values, so
 * each member's integer equals its position from zero.
 */
namespace BradaLio.Models
{
    public enum MenuEnum
    {
        FingerPrint,
        RiwayatAbsensi,
        LogFinger,
        Glass,
        Aluminium,
        Agenda
    }

    /// <summary>
    /// Sixteen members numbered 0 through 15. For example, HomePage is 5. Inserting a member shifts
    /// every later value.
    /// </summary>
    public enum PageEnum
    {
        SplashPage,
        BeforeLoginPage,
        LoginPage,
        ErrorPage,
        UpdateAvailablePage,
        HomePage,
        MaterialDetailPage,
        CalendarPage,
        FingerPage,
        FingerDetailPage,
        CameraPage,
        AboutPage,
        PolygonsPage,
        AbsensiPage,
        LogFPrintPage,
        AgendaPage
    }

    public enum ScanningTypeEnum
    {
        /// <summary>
        /// As the first member, NA is 0 and therefore the default value of an unset
        /// ScanningTypeEnum.
        /// </summary>
        NA,
        CheckIn,
        CheckOut
    }

    public enum WasteProcessingEnum
    {
        Recycle,
        Green,
        Garbage,
        Yard
    }
}
