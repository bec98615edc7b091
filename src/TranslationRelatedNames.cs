/*
 * The namespace of the translation helpers; the scripts only name it in using directives.
 */
namespace TranslationRelatedNames
{
}
