namespace LorraLin.ClientServer
{
}
