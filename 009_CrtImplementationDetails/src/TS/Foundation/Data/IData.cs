namespace TS.Foundation.Data
{
}
