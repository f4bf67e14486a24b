/*
 * Declares the host-side contracts the program works against. An application exposes its active
 * document and raises an event when that document changes. A document is tied to a CxsCase and has
 * a ProblemModes mode. An auxiliary-file manager takes providers and runs recovery, save, save-as,
 * quit and backup actions, chosen by AuxFileAction. The remaining interfaces cover exchanger
 * activation parameters and zoom support.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using BelneLia.AspenCxs;

namespace WelraRel.Interfaces
{
    public interface IApplication
    {
        string ApplicationTitle { get; }
    }
    public interface IApwnApplication : IApplication
    {
        IApwnDocument ActiveDocument { get; }
        event EventHandler ActiveDocumentChanged;
    }

    public enum ProblemModes { Properties, Simulation, Dyanmics, EnergyAnalysis, PSVPlus };
    public interface IApwnDocument
    {
        IApwnApplication Application { get; }
        CxsCase Case { get; }
        ProblemModes ActiveMode { get; set; }
        int FileVersionNumber { get; }
        bool ShowHierarchyScreen(string fullPath);
        object GetHierarchyContent();
        object GetActivePFS();
        void OnAutomationOpen(string fileName);
        void OnActivateShell();
        void UpdateAllForms();

        void UpdateStatus(string sStatus);
    }

    /// <summary>
    /// Each value matches one IAuxiliaryFilesProvider method by name, e.g. ON_SAVE_AS with OnSaveAs
    /// and CASCADE_BACKUPS with CascadeBackups.
    /// </summary>
    public enum AuxFileAction
    {
        CREATE_RECOVERY = 1,
        DELETE_RECOVERY = 2,
        RESTORE_RECOVERY = 3,
        ON_SAVE = 4,
        ON_SAVE_AS = 5,
        ON_QUIT = 6,
        DELETE_RECOVERED = 7,
        CASCADE_BACKUPS = 8,
    };

    public interface IAuxiliaryFileManager
    {
        /// <summary>
        /// The int returned here is the cookie that Unregisterhandler takes to remove the same
        /// provider.
        /// </summary>
        int RegisterHandler(IAuxiliaryFilesProvider provider);
        void Unregisterhandler(int cookie);
        /// <summary>
        /// The two strings carry the action's arguments, and the result is a plain object, so
        /// callers must cast it to whatever the chosen action yields.
        /// </summary>
        object DoFileAction(AuxFileAction action, string arg1, string arg2);
    }

    public interface IAuxiliaryFilesProvider
    {
        string[] CreateRecoveryFiles(string casepath, string recoverycasepath);
        void DeleteRecoveryFiles(string casepath, string recoverycasepath);
        string[] RestoreRecoveryFiles(string casepath, string recoverycasepath);
        void DeleteRecoveredFiles(string casepath);
        void OnSave(string casepath);
        void OnSaveAs(string casepath, string
        newcasepath);
        void OnQuit(string casepath);
        void CascadeBackups(string casepath, int number_to_save);
    }

    public interface IEDRActivationParams
    {
        void SetBjacVersion(string compatibleVersion);
        string BJacTop();
        string DatabasePath();
        bool IsExchangerComponentInstalled { get; }
        string GetBJacInstalledMessage(string simulatorName, string strEdrNotInstalled, string strVersionIncon);
    }

    public interface IShellZoomable
    {
        /// <summary>
        /// Callers can read this before calling Zoom, which takes a scale factor.
        /// </summary>
        bool SupportsZoom { get; }
        void Zoom(double factor);
    }
}
