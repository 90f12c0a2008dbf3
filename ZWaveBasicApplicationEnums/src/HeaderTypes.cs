/*
 * Maps each frame header kind to its byte value, with Unknown as zero.
 */
namespace ZWave.BasicApplication.Enums
{
  public enum HeaderTypes
  {
    Unknown = 0,
    StartOfFrame = 1,
    Acknowledge = 6,
    NotAcknowledged = 0x15,
    Can = 0x18,
  }
}
