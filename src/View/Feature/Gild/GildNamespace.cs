// The gild feature's views. EventGildDialog imports this namespace but uses none of its types, so
// it is declared here empty.
namespace View.Feature.Gild
{
}
