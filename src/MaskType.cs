/// <summary>
/// Lists five mask kinds as named constants, numbered zero to four in the order written.
/// </summary>
public enum MaskType { RabbitMask, BearMask, FoxMask, OwlMask, WolfMask}
