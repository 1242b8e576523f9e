package shop.app;

class Draft {
}
