namespace BestHTTP.SimpleZip.AES
{
}
