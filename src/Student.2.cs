namespace Registration_System_class
{
}
