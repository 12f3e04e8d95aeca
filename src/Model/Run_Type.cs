/*
 * Enumerates kinds of run: save, copy, two file-list loads, signing and zipping.
 */
namespace TelviRa.Model
{
    public enum Run_Type
    {
        Save,
        Copy,
        Load_File_List,
        Load_File_List_Ex_Snap,
        Sign,
        Zip
    }
}
