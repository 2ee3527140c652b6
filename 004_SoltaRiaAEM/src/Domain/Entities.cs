namespace SoltaRia.AEM.Domain
{
}
