namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// Types of folders
    /// </summary>
    public enum FolderType : int
    {
        /// <summary>
        /// Standard User Root Folder
        /// </summary>
        [FolderTypeAttribute("", FolderType.UserFolder)]
        UserFolder,

        /// <summary>
        /// Custom Documents Folder
        /// </summary>
        [FolderTypeAttribute("CustomDocuments", FolderType.InstrumentFolder)]
        CustomDocumentsFolder,

        /// <summary>
        /// Root Folder for Virtual instruments
        /// </summary>
        [FolderTypeAttribute("VirtualInstrument", FolderType.UserFolder)]
        VirtualInstrument,

        /// <summary>
        /// Standard 100G Instrument Folder
        /// </summary>
        [FolderTypeAttribute("Brirolix100G", FolderType.UserFolder)]
        InstrumentFolder,

        /// <summary>
        /// Standard 100G Session Folder
        /// </summary>
        [FolderTypeAttribute("Sessions", FolderType.InstrumentFolder)]
        SessionsFolder,

        /// <summary>
        /// Standard 100G Patterns Folder
        /// </summary>
        [FolderTypeAttribute("Patterns", FolderType.InstrumentFolder)]
        PatternsFolder,

        /// <summary>
        /// Standard 100G Jitter Patterns Folder
        /// </summary>
        [FolderTypeAttribute("Jitter", FolderType.PatternsFolder)]
        JitterPatternsFolder,

        /// <summary>
        /// Standard 100G Impairments Patterns Folder
        /// </summary>
        [FolderTypeAttribute("Impairments", FolderType.PatternsFolder)]
        ImpairmentsPatternsFolder,

        /// <summary>
        /// Standard 100G Time Error Patterns Folder
        /// </summary>
        [FolderTypeAttribute("TimeError", FolderType.PatternsFolder)]
        TimeErrorPatternsFolder,

        /// <summary>
        /// Standard 100G Filters Folder
        /// </summary>
        [FolderTypeAttribute("Filters", FolderType.InstrumentFolder)]
        FilterFolder,

        /// <summary>
        /// Standard 100G Logs Folder
        /// </summary>
        [FolderTypeAttribute("Logs", FolderType.InstrumentFolder)]
        LogsFolder,

        /// <summary>
        /// Standard 100G RemoteControl Folder
        /// </summary>
        [FolderTypeAttribute("RemoteControl", FolderType.InstrumentFolder)]
        RemoteControlFolder,

        /// <summary>
        /// Standard 100G UserSettings Folder
        /// </summary>
        [FolderTypeAttribute("UserSettings", FolderType.InstrumentFolder)]
        UserSettings,

        /// <summary>
        /// Standard 100G ApplicationSettings Folder
        /// </summary>
        [FolderTypeAttribute("ApplicationSettings", FolderType.InstrumentFolder)]
        ApplicationSettings,

        /// <summary>
        /// CAT (app) folder
        /// </summary>
        [FolderTypeAttribute("CAT", FolderType.InstrumentFolder)]
        CatFolder,

        /// <summary>
        /// PFV (app) folder
        /// </summary>
        [FolderTypeAttribute("PFV", FolderType.InstrumentFolder)]
        PfvFolder,

        /// <summary>
        /// CAT logs
        /// </summary>
        [FolderTypeAttribute("Logs", FolderType.InstrumentFolder)]
        CatLogsFolder,

        /// <summary>
        /// PFV logs
        /// </summary>
        [FolderTypeAttribute("Logs", FolderType.InstrumentFolder)]
        PfvLogsFolder,

        /// <summary>
        /// Standard CAT Stand Alone Export Folder
        /// </summary>
        [FolderTypeAttribute("Exports", FolderType.CatFolder, true)]
        ExportFolder,

        /// <summary>
        /// Standard CAT Stand Alone Report Template Folder
        /// </summary>
        [FolderTypeAttribute("ReportTemplates", FolderType.CatFolder, true)]
        ReportTemplateFolder,

        /// <summary>
        /// Standard CAT Stand Alone Settings Folder
        /// </summary>
        [FolderTypeAttribute("Settings", FolderType.CatFolder, true)]
        SettingsFolder,

        /// <summary>
        /// Standard CAT Stand Alone Reports Folder
        /// </summary>
        [FolderTypeAttribute("Reports", FolderType.CatFolder, true)]
        ReportFolder,

        /// <summary>
        /// Standard CAT Stand Alone Imports Folder
        /// </summary>
        [FolderTypeAttribute("Imports", FolderType.CatFolder, true)]
        ImportsFolder,

        /// <summary>
        /// Standard CAT Stand Alone UserMasks Folder
        /// </summary>
        [FolderTypeAttribute("UserMasks", FolderType.CatFolder, true)]
        UserMasksFolder,

        /// <summary>
        /// Standard CAT Stand Alone Images Folder
        /// </summary>
        [FolderTypeAttribute("Images", FolderType.CatFolder, true)]
        ImagesFolder,

        /// <summary>
        /// Standard CAT Stand Alone Licences Folder
        /// </summary>
        [FolderTypeAttribute("Licences", FolderType.CatFolder, true)]
        CatLicencesFolder,

        /// <summary>
        /// Standard CAT Stand Alone Data Cache Folder
        /// </summary>
        [FolderTypeAttribute("DataCache", FolderType.CatFolder, true)]
        DataCacheFolder,
        
        /// <summary>
        /// Standard PFV Export Folder
        /// </summary>
        [FolderTypeAttribute("Exports", FolderType.PfvFolder, true)]
        PfvExportFolder,

        /// <summary>
        /// Standard PFV Report Template Folder
        /// </summary>
        [FolderTypeAttribute("ReportTemplates", FolderType.PfvFolder, true)]
        PfvReportTemplateFolder,

        /// <summary>
        /// Standard PFV Settings Folder
        /// </summary>
        [FolderTypeAttribute("Settings", FolderType.PfvFolder, true)]
        PfvSettingsFolder,

        /// <summary>
        /// Standard PFV Reports Folder
        /// </summary>
        [FolderTypeAttribute("Reports", FolderType.PfvFolder, true)]
        PfvReportFolder,

        /// <summary>
        /// Standard PFV User Rules Folder
        /// </summary>
        [FolderTypeAttribute("Rules", FolderType.PfvFolder, true)]
        PfvUserRulesFolder,

        /// <summary>
        /// Standard PFV Licences Folder
        /// </summary>
        [FolderTypeAttribute("Licences", FolderType.PfvFolder, true)]
        PfvLicencesFolder,

        /// <summary>
        /// Standard PFV Data Cache Folder
        /// </summary>
        [FolderTypeAttribute("DataCache", FolderType.PfvFolder, true)]
        PfvDataCacheFolder
    }
}
