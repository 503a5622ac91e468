namespace Model
{
}
