/// <summary>
/// Handles the ZIPQUALITY option and passes every other option to the base handler. Applying it
/// stores values[0].kvp() in settings.cii. If bit 2 of cij is set and cih.u(cii, 0) is nonzero, it
/// logs through ReaderLog.Z and returns false. Reading it returns a one-element array filled from
/// cii.
/// </summary>
internal sealed class ZipOptionHandler : dD
{
    public override bool ApplyOption(ReaderLog log, ev option, tD[] values) {
        ND settings = log.hcr as ND;
        if (option == ev.ZIPQUALITY) {
            settings.cii = values[0].kvp();
            if ((settings.cij & 2) != 0 && settings.cih.u(settings.cii, 0) != 0) {
                ReaderLog.Z(log, log.q, ResourceStringDecoder.GetString(508234485), ResourceStringDecoder.GetString(508234440), log.hci, settings.cih.M);
                return false;
            }
            return true;
        }
        return base.ApplyOption(log, option, values);
    }

    public override tD[] ReadOption(ReaderLog log, ev option) {
        ND settings = log.hcr as ND;
        if (option == ev.ZIPQUALITY) {
            tD[] values = new tD[1];
            values[0].Z(settings.cii);
            return values;
        }
        return base.ReadOption(log, option);
    }
}
