package shop.app;

class Generated {
}
