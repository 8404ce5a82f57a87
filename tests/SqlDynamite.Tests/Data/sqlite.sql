create table dyn_customer (id integer primary key, email varchar(80) not null unique);
create table dyn_order (id integer not null, line integer not null, customer_id integer references dyn_customer (id) on delete cascade, amount decimal(10, 2), changed timestamp, primary key (id, line));
create index dyn_order_changed_ix on dyn_order (changed);
create view dyn_big_orders as select id, amount from dyn_order where amount > 1000;
create trigger dyn_order_touch after update on dyn_order begin update dyn_order set changed = current_timestamp where id = new.id; end;
