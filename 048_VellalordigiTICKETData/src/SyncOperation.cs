/*
 * The two kinds of sync operation: Push or Backup.
 */
namespace Vellalor.digiTICKET.Data {
    public enum SyncOperation {
        Push,
        Backup
    }
}
