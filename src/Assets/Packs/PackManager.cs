/*
 * Holds the current pack id that colours, levels and mode locks read.
 */
namespace Assets.Packs
{
    public static class PackManager
    {
        public static int CurentPackId;

        public static void ChangePack(int packId)
        {
            CurentPackId = packId;
        }
    }
}
